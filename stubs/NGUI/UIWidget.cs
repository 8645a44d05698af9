// Stand-in for NGUI's UIWidget (a sized, coloured, depth-ordered element of the UI; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    [SerializeField]
    protected int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}
