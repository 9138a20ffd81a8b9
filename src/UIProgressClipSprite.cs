using UnityEngine;

/// <summary>
/// A progress bar drawn by clipping a sprite: fillAmount (0 to 1) is the shown part of the full
/// width the sprite had when the bar started.
/// </summary>
public class UIProgressClipSprite : MonoBehaviour
{
    public UISprite sprite;

    private float mFillAmount = 1f;
    private int mFullWidth = -1;

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            mFillAmount = Mathf.Clamp01(value);
            if (sprite != null)
            {
                if (mFullWidth < 0)
                {
                    mFullWidth = sprite.width;
                }
                sprite.width = Mathf.RoundToInt(mFullWidth * mFillAmount);
            }
        }
    }
}
