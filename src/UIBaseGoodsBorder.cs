using UnityEngine;

/// <summary>
/// The frame around a goods icon: the normal frame, or the fragment frame for pieces, each with a
/// border sprite coloured by quality.
/// </summary>
[System.Serializable]
public class UIBaseGoodsBorder
{
    public GameObject normalGameObject;
    public UISprite normalBorder;
    public GameObject pieceGameObject;
    public UISprite pieceBorder;

    /// <summary>Shows the fragment frame or the normal frame, with the border of the quality ("GoodsBorder_&lt;quality&gt;").</summary>
    public void Formart(bool isPieced, uint quality)
    {
        if (normalGameObject != null)
        {
            normalGameObject.SetActive(!isPieced);
        }
        if (pieceGameObject != null)
        {
            pieceGameObject.SetActive(isPieced);
        }
        UISprite border = isPieced ? pieceBorder : normalBorder;
        if (border != null)
        {
            border.spriteName = "GoodsBorder_" + quality;
        }
    }
}
