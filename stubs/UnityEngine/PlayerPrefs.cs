// Stand-in for Unity's PlayerPrefs (typed key/value settings kept in PlayerPrefs.json in EngineHost.PersistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        /// <summary>Values are int, float or string; null until read from the file.</summary>
        private static Dictionary<string, object> s_Values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = Read();
                }
                return s_Values;
            }
        }

        private static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, FileName); } }

        /// <summary>The file holds {"key": {"int": 1}, "key2": {"float": 0.5}, "key3": {"string": "x"}}.</summary>
        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return values;
            }
            JsonData root = JsonMapper.ToObject(File.ReadAllText(FilePath));
            foreach (string key in root.Keys)
            {
                JsonData entry = root[key];
                if (entry.ContainsKey("int"))
                {
                    values[key] = (int)entry["int"];
                }
                else if (entry.ContainsKey("float"))
                {
                    JsonData f = entry["float"];
                    values[key] = f.IsDouble ? (float)(double)f : f.IsLong ? (float)(long)f : (float)(int)f;
                }
                else if (entry.ContainsKey("string"))
                {
                    values[key] = (string)entry["string"];
                }
            }
            return values;
        }

        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = true;
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                writer.WritePropertyName(pair.Key);
                writer.WriteObjectStart();
                if (pair.Value is int)
                {
                    writer.WritePropertyName("int");
                    writer.Write((int)pair.Value);
                }
                else if (pair.Value is float)
                {
                    writer.WritePropertyName("float");
                    writer.Write((double)(float)pair.Value);
                }
                else
                {
                    writer.WritePropertyName("string");
                    writer.Write((string)pair.Value);
                }
                writer.WriteObjectEnd();
            }
            writer.WriteObjectEnd();
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath + ".tmp", writer.ToString());
            File.Move(FilePath + ".tmp", FilePath, true);
        }

        /// <summary>Forgets the values read so far (unsaved changes are lost); the next call reads the file again.</summary>
        internal static void ClearCache()
        {
            s_Values = null;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }
}
