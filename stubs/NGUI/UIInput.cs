// Stand-in for NGUI's UIInput (a text field: its value is shown on its label, or the label's first text while empty).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField]
    private string mValue = "";

    /// <summary>Text the label shows while the field is empty (the label's own text at start).</summary>
    private string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            CaptureDefaultText();
            mValue = value ?? "";
            if (label != null)
            {
                label.text = mValue.Length > 0 ? mValue : mDefaultText;
            }
        }
    }

    private void Awake()
    {
        CaptureDefaultText();
    }

    /// <summary>Runs the onSubmit delegates, as pressing Enter in the field does.</summary>
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    private void CaptureDefaultText()
    {
        if (mDefaultText == null && label != null)
        {
            mDefaultText = label.text;
        }
    }
}
