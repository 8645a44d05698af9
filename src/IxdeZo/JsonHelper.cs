// The game's JSON helpers over LitJson: objects to JSON text and back, and JSON arrays to typed lists.
using System.Collections.Generic;
using LitJson;

namespace IxdeZo
{
    public static class JsonHelper
    {
        /// <summary>The object's public fields and properties as JSON text.</summary>
        public static string Serialize(object obj)
        {
            return JsonMapper.ToJson(obj);
        }

        /// <summary>A T filled from the JSON object text's fields of the same names.</summary>
        public static T Deserialize<T>(string json)
        {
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
