// Stand-in for NGUI's UIPanel (groups the widgets under it into a layer ordered by depth and sorting order).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField]
    private int mDepth;

    [SerializeField]
    private int mSortingOrder;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    /// <summary>Rebuilds the panel's draw calls; nothing is drawn here, so there is nothing to rebuild.</summary>
    public void Refresh()
    {
    }
}
