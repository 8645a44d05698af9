// Stand-in for NGUI's UIScrollView (a panel whose content is dragged; reset puts it back where it started).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private bool mStartKnown;
    private Vector3 mStartPosition;

    private void Awake()
    {
        RememberStart();
    }

    /// <summary>Moves the content back to where it was at start and stops any spring moving it.</summary>
    public void ResetPosition()
    {
        RememberStart();
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
        transform.localPosition = mStartPosition;
    }

    private void RememberStart()
    {
        if (!mStartKnown)
        {
            mStartKnown = true;
            mStartPosition = transform.localPosition;
        }
    }
}
