// Stand-in for NGUI's UISprite: keeps the sprite name, colour and size the code sets; nothing is
// drawn and there is no atlas.
public class UISprite : UIWidget
{
    private string mSpriteName;

    public bool applyGradient;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
