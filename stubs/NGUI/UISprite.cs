// Stand-in for NGUI's UISprite (a widget showing one named sprite of an atlas).
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField]
    private string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
