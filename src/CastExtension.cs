// The game's conversion extensions: config text and LitJson values to numbers (LitJson 0.19 has no ToFloat/ToInt).
using System.Globalization;
using LitJson;

public static class CastExtension
{
    /// <summary>The text as a number, e.g. an activity's "0.8" discount; empty text is 0.</summary>
    public static float ToFloat(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0f;
        }
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>The text as a whole number; text with a fraction is cut ("3.0" gives 3); empty text is 0.</summary>
    public static int ToInt(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        int result;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return (int)double.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>A JSON number (or numeric text) as a float.</summary>
    public static float ToFloat(this JsonData data)
    {
        switch (data.GetJsonType())
        {
            case JsonType.Int:
                return (int)data;
            case JsonType.Long:
                return (long)data;
            case JsonType.Double:
                return (float)(double)data;
            default:
                return data.ToString().ToFloat();
        }
    }

    /// <summary>A JSON number (or numeric text) as an int; a fraction is cut.</summary>
    public static int ToInt(this JsonData data)
    {
        switch (data.GetJsonType())
        {
            case JsonType.Int:
                return (int)data;
            case JsonType.Long:
                return (int)(long)data;
            case JsonType.Double:
                return (int)(double)data;
            default:
                return data.ToString().ToInt();
        }
    }
}
