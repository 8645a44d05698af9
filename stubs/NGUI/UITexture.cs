// Stand-in for NGUI's UITexture (a widget showing a whole texture with a shader).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField]
    private Texture mTexture;

    [SerializeField]
    private Shader mShader;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Shader shader
    {
        get { return mShader; }
        set { mShader = value; }
    }
}
