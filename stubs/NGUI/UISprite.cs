// Stand-in for NGUI's UISprite: keeps the sprite name, colour and size the code sets; nothing is
// drawn and there is no atlas.
public class UISprite : UIWidget
{
    private string mSpriteName;

    public bool applyGradient;

    private float mFillAmount = 1f;

    /// <summary>How much of a filled sprite shows, from 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
