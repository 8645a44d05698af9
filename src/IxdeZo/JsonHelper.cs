// The game's JSON helpers over LitJson: objects to JSON text and back, and JSON arrays to typed lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace IxdeZo
{
    public static class JsonHelper
    {
        /// <summary>
        /// The object's public instance fields and properties as JSON text. Static members are left
        /// out (a class's static Instance would otherwise write itself again and again).
        /// </summary>
        public static string Serialize(object obj)
        {
            // A bare value (a string, a number) is written as it is, as JsonMapper.ToJson does.
            JsonWriter writer = new JsonWriter();
            writer.Validate = false;
            Write(obj, writer, 0);
            return writer.ToString();
        }

        private static void Write(object obj, JsonWriter writer, int depth)
        {
            if (depth > 100)
            {
                throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
            }
            if (obj == null)
            {
                writer.Write(null);
                return;
            }
            if (obj is IJsonWrapper)
            {
                ((IJsonWrapper)obj).ToJson(writer);
                return;
            }
            if (obj is string || obj is char || obj is DateTime)
            {
                writer.Write(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            if (obj is bool)
            {
                writer.Write((bool)obj);
                return;
            }
            if (obj is double || obj is float)
            {
                writer.Write(Convert.ToDouble(obj));
                return;
            }
            if (obj is decimal)
            {
                writer.Write((decimal)obj);
                return;
            }
            if (obj is ulong)
            {
                writer.Write((ulong)obj);
                return;
            }
            if (obj is long || obj is uint)
            {
                writer.Write(Convert.ToInt64(obj));
                return;
            }
            if (obj is Enum || obj.GetType().IsPrimitive)
            {
                long value = Convert.ToInt64(obj);
                if (value >= int.MinValue && value <= int.MaxValue)
                {
                    writer.Write((int)value);
                }
                else
                {
                    writer.Write(value);
                }
                return;
            }
            if (obj is IDictionary)
            {
                writer.WriteObjectStart();
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
                    Write(entry.Value, writer, depth + 1);
                }
                writer.WriteObjectEnd();
                return;
            }
            if (obj is IEnumerable)
            {
                writer.WriteArrayStart();
                foreach (object item in (IEnumerable)obj)
                {
                    Write(item, writer, depth + 1);
                }
                writer.WriteArrayEnd();
                return;
            }
            Type type = obj.GetType();
            writer.WriteObjectStart();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                writer.WritePropertyName(field.Name);
                Write(field.GetValue(obj), writer, depth + 1);
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    writer.WritePropertyName(property.Name);
                    Write(property.GetValue(obj, null), writer, depth + 1);
                }
            }
            writer.WriteObjectEnd();
        }

        /// <summary>
        /// A T filled from the JSON object text's fields of the same names; a bare value (a string or
        /// a number, as Serialize writes them) is read as that value.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            string text = json.TrimStart();
            if (text.Length > 0 && text[0] != '{' && text[0] != '[')
            {
                return JsonMapper.ToObject<List<T>>("[" + json + "]")[0];
            }
            Type type = typeof(T);
            if (type.IsClass && text.StartsWith("{") && type.GetConstructor(Type.EmptyTypes) == null)
            {
                // A class without a parameterless constructor (CachedOrder) is made without one; its
                // public fields are then read by name.
                object obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                JsonData data = JsonMapper.ToObject(json);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (data.ContainsKey(field.Name) && data[field.Name] != null)
                    {
                        Array value = (Array)JsonMapper.ToObject("[" + data[field.Name].ToJson() + "]", field.FieldType.MakeArrayType());
                        field.SetValue(obj, value.GetValue(0));
                    }
                }
                return (T)obj;
            }
            return JsonMapper.ToObject<T>(json);
        }

        /// <summary>
        /// One T per element of a JSON array text (for T = JsonData the elements themselves); an
        /// empty or null text gives an empty list.
        /// </summary>
        public static List<T> JsonToClasses<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return new List<T>();
            }
            if (typeof(T) == typeof(JsonData))
            {
                List<T> result = new List<T>();
                JsonData array = JsonMapper.ToObject(json);
                for (int i = 0; i < array.Count; i++)
                {
                    result.Add((T)(object)array[i]);
                }
                return result;
            }
            return JsonMapper.ToObject<List<T>>(json);
        }
    }
}
