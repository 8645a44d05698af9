// The game's local store of objects: each kept as JSON text under its key through ObscuredPrefs, whose check reports
// a value edited outside the game (ObscuredPrefs.onAlterationDetected).
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo;
using UnityEngine;

namespace FensaVel.Helper
{
    public class DBHelper : MonoSingleton<DBHelper>
    {
        /// <summary>Writes value as JSON under key.</summary>
        public void SavePlayerPrefs(string key, object value)
        {
            ObscuredPrefs.SetString(key, JsonHelper.Serialize(value));
        }

        /// <summary>The object saved under key; null when nothing is saved there.</summary>
        public T LoadPlayerPref<T>(string key)
        {
            string json = ObscuredPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonHelper.Deserialize<T>(json);
        }

        /// <summary>The list saved under key; null when nothing is saved there.</summary>
        public List<T> LoadPlayerPrefs<T>(string key)
        {
            string json = ObscuredPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonHelper.JsonToClasses<T>(json);
        }

        /// <summary>The ints joined by commas, e.g. "1,5,9"; an empty list gives "".</summary>
        public static string GetStringFromIntList(List<int> list)
        {
            return list == null ? string.Empty : string.Join(",", list);
        }

        /// <summary>The ints of a comma-joined text; an empty text gives an empty list.</summary>
        public static List<int> GetIntListFromString(string text)
        {
            List<int> list = new List<int>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            foreach (string part in text.Split(','))
            {
                if (part.Length > 0)
                {
                    list.Add(int.Parse(part));
                }
            }
            return list;
        }
    }
}
