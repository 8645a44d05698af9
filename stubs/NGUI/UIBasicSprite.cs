// Stand-in for NGUI's UIBasicSprite (the common part of sprites and textures: how much of the image is filled).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField]
    protected float mFillAmount = 1f;

    /// <summary>Share of the image shown, kept within 0..1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
