// Stand-in for NGUI's UITexture: keeps the texture, shader, colour and alpha the code sets;
// nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
    private Texture mTexture;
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
