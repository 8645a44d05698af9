// Stand-in for NGUI's UIScrollBar (a bar whose value runs from 0 to 1; a change runs its onChange delegates).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}
