// Stand-in for NGUI's NGUIText (the shared text settings and the measuring of printed text).
// There are no font files here: a wide (CJK, full-width) character is as wide as the font size,
// any other character half of it, and a line is as high as the font size.
using UnityEngine;

public static class NGUIText
{
    public static int fontSize = 16;

    internal static float spacingX;
    internal static float spacingY;
    /// <summary>Width at which lines wrap.</summary>
    internal static int rectWidth = 1000000;
    /// <summary>Whether [RRGGBB], [-], [b] and the like are markup rather than text.</summary>
    internal static bool encoding = true;

    private static float mLineHeight = 16f;

    /// <summary>Takes over the settings set above for the measures that follow.</summary>
    public static void Update()
    {
        mLineHeight = fontSize;
    }

    /// <summary>Size of the text as printed with the current settings, wrapping at rectWidth.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        float maxWidth = 0f;
        float x = 0f;
        int lines = 1;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '\n')
            {
                maxWidth = Mathf.Max(maxWidth, x);
                x = 0f;
                lines++;
                i++;
                continue;
            }
            if (encoding && c == '[')
            {
                int tag = TagLength(text, i);
                if (tag > 0)
                {
                    i += tag;
                    continue;
                }
            }
            float w = GlyphWidth(c);
            if (x > 0f && x + w > rectWidth)
            {
                maxWidth = Mathf.Max(maxWidth, x - spacingX);
                x = 0f;
                lines++;
            }
            x += w + spacingX;
            i++;
        }
        maxWidth = Mathf.Max(maxWidth, x > 0f ? x - spacingX : 0f);
        float height = lines * mLineHeight + (lines - 1) * spacingY;
        return new Vector2(maxWidth, height);
    }

    private static float GlyphWidth(char c)
    {
        bool wide = (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
            || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
            || (c >= 0xFFE0 && c <= 0xFFE6);
        return wide ? fontSize : fontSize * 0.5f;
    }

    /// <summary>Length of the markup tag starting at index, or 0 when the bracket is plain text.</summary>
    internal static int TagLength(string text, int index)
    {
        int close = text.IndexOf(']', index);
        if (close < 0)
        {
            return 0;
        }
        string tag = text.Substring(index + 1, close - index - 1);
        switch (tag)
        {
            case "-":
            case "b": case "/b":
            case "i": case "/i":
            case "u": case "/u":
            case "s": case "/s":
            case "c": case "/c":
            case "sub": case "/sub":
            case "sup": case "/sup":
            case "/url":
                return tag.Length + 2;
        }
        if (tag.StartsWith("url="))
        {
            return tag.Length + 2;
        }
        if (tag.Length == 6 || tag.Length == 8)
        {
            foreach (char h in tag)
            {
                if (!System.Uri.IsHexDigit(h))
                {
                    return 0;
                }
            }
            return tag.Length + 2;
        }
        return 0;
    }
}
