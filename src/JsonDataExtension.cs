// The game's LitJson extension: whether a JSON object has a key (LitJson 0.19's JsonData has no Contains).
using LitJson;

public static class JsonDataExtension
{
    /// <summary>The data is a JSON object with the key; false for any other JSON value.</summary>
    public static bool Contains(this JsonData data, string key)
    {
        return data != null && data.IsObject && data.ContainsKey(key);
    }
}
