/*
 * Static helpers that pull one field out of a server JSON object and deserialize it, as a list or
 * a single object, returning null when the field is missing or null.
 */
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    public class ServerDataHelper
    {
        public static List<T> LoadServerDataList<T>(JsonData data, string key) where T : class
        {
            if(data.ContainsKey(key) && data[key] != null)
            {
                return JsonHelper.JsonToClasses<T>(data[key].ToString());
            }
            return null;
        }

        public static T LoadServerData<T>(JsonData data, string key) where T : class
        {
            if(data.ContainsKey(key) && data[key] != null)
            {
                return JsonHelper.Deserialize<T>(data[key].ToString());
            }
            return null;
        }
    }
}
