// Stand-in for NGUI's UIButton (a clickable widget that shows its normal sprite and can be disabled).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField]
    private string mNormalSprite;

    /// <summary>Used when the object has no collider to switch off.</summary>
    private bool mEnabledWithoutCollider = true;

    /// <summary>Sprite shown while the button is idle; set while idle, the sprite shows it at once.</summary>
    public string normalSprite
    {
        get
        {
            CaptureNormalSprite();
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (isEnabled)
            {
                ShowNormalSprite();
            }
        }
    }

    /// <summary>A disabled button's collider is off, so touches do not reach it.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col != null ? col.enabled : mEnabledWithoutCollider;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            CaptureNormalSprite();
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                mEnabledWithoutCollider = value;
            }
            if (value)
            {
                ShowNormalSprite();
            }
        }
    }

    private void Awake()
    {
        CaptureNormalSprite();
    }

    /// <summary>With no normal sprite set, the one the sprite shows first is the normal one.</summary>
    private void CaptureNormalSprite()
    {
        if (string.IsNullOrEmpty(mNormalSprite))
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                mNormalSprite = sprite.spriteName;
            }
        }
    }

    private void ShowNormalSprite()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(mNormalSprite))
        {
            sprite.spriteName = mNormalSprite;
        }
    }
}
