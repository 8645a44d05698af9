// Stand-in for NGUI's Localization (the UI language in use; the game looks up its own texts).
public static class Localization
{
    private static string mLanguage = "English";

    public static string language
    {
        get { return mLanguage; }
        set { mLanguage = value; }
    }
}
