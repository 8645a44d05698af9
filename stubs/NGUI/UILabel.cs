// Stand-in for NGUI's UILabel (a text widget; its size follows the text when it is set to resize).
using UnityEngine;

public class UILabel : UIWidget
{
    /// <summary>What the label does when the text does not fit its rectangle.</summary>
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField]
    private string mText = "";

    [SerializeField]
    private int mFontSize = 16;

    [SerializeField]
    private Overflow mOverflow = Overflow.ShrinkContent;

    [SerializeField]
    private int mSpacingX;

    [SerializeField]
    private int mSpacingY;

    [SerializeField]
    private bool mEncoding = true;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            FitToText();
        }
    }

    public override int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            FitToText();
        }
    }

    /// <summary>Size of the text as printed by this label.</summary>
    public Vector2 TextLength
    {
        get
        {
            UpdateNGUIText();
            return NGUIText.CalculatePrintedSize(mText);
        }
    }

    /// <summary>Copies this label's settings into NGUIText for the measures that follow.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.encoding = mEncoding;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.Update();
    }

    private void FitToText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
        {
            return;
        }
        Vector2 size = TextLength;
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(Mathf.CeilToInt(size.x), 2);
        }
        mHeight = Mathf.Max(Mathf.CeilToInt(size.y), 2);
    }
}
