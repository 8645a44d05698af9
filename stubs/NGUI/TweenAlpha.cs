// Stand-in for NGUI's TweenAlpha (tweens the alpha of the widget on the same object).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    /// <summary>Kept here when the object has no widget.</summary>
    private float mAlpha = 1f;

    /// <summary>The widget's alpha.</summary>
    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}
