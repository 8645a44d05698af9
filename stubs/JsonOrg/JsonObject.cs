// Stand-in for the org.json-style JsonObject port (JsonOrg): a JSON object read and built through LitJson.
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace JsonOrg
{
    /// <summary>
    /// Wraps a LitJson object node: the string constructor rejects text that is not an object, Put
    /// writes a key and returns this, and every getter goes through Get, which throws
    /// KeyNotFoundException on an absent or null key, then converts the stored number, string or
    /// boolean.
    /// </summary>
    public class JsonObject
    {
        private readonly JsonData data;

        public JsonObject()
        {
            data = new JsonData();
            data.SetJsonType(JsonType.Object);
        }

        public JsonObject(string json)
        {
            data = JsonMapper.ToObject(json);
            if (!data.IsObject)
            {
                throw new JsonException("A JsonObject text must begin with '{'");
            }
        }

        public JsonObject Put(string key, string value)
        {
            data[key] = value;
            return this;
        }

        public JsonObject Put(string key, int value)
        {
            data[key] = value;
            return this;
        }

        public string GetString(string key)
        {
            JsonData value = Get(key);
            return value.IsString ? (string)value : value.ToJson();
        }

        public int GetInt(string key)
        {
            JsonData value = Get(key);
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (int)(long)value;
            }
            if (value.IsDouble)
            {
                return (int)(double)value;
            }
            return int.Parse(GetString(key), CultureInfo.InvariantCulture);
        }

        public long GetLong(string key)
        {
            JsonData value = Get(key);
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (long)value;
            }
            if (value.IsDouble)
            {
                return (long)(double)value;
            }
            return long.Parse(GetString(key), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(string key)
        {
            JsonData value = Get(key);
            if (value.IsBoolean)
            {
                return (bool)value;
            }
            if (value.IsString)
            {
                string text = (string)value;
                if (string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(text, "false", System.StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            throw new JsonException("JsonObject[\"" + key + "\"] is not a Boolean.");
        }

        public override string ToString()
        {
            return data.ToJson();
        }

        private JsonData Get(string key)
        {
            if (!data.ContainsKey(key) || data[key] == null)
            {
                throw new KeyNotFoundException("JsonObject[\"" + key + "\"] not found.");
            }
            return data[key];
        }
    }
}
