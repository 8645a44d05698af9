using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// Reads what a save event sent earlier from the server's recovery data: data[eventKey] is the
    /// object the event carried and its field holds the JSON text of the save-data.
    /// </summary>
    internal static class ServerSaveReader
    {
        /// <summary>
        /// The JSON text of data[eventKey][field], or null when the hero never saved it.
        /// </summary>
        public static string GetJson(JsonData data, string eventKey, string field)
        {
            JsonData entry = GetEntry(data, eventKey);
            if (entry == null || !entry.IsObject || !entry.ContainsKey(field) || entry[field] == null)
            {
                return null;
            }
            string text = entry[field].IsString ? (string)entry[field] : entry[field].ToJson();
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// data[eventKey], or null when absent.
        /// </summary>
        public static JsonData GetEntry(JsonData data, string eventKey)
        {
            if (data == null || !data.IsObject || !data.ContainsKey(eventKey))
            {
                return null;
            }
            return data[eventKey];
        }
    }
}
