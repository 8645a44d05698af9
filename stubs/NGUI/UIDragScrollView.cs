// Stand-in for NGUI's UIDragScrollView (marks an item whose drags scroll the scroll view it sits in).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private void Start()
    {
        if (scrollView == null)
        {
            scrollView = GetComponentInParent<UIScrollView>();
        }
    }
}
