using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of stars (copies of starItem laid out by the grid on this object): RefreshAllStars shows
/// a number of stars, the first ones lit.
/// </summary>
public class UICommonStarGrids : MonoBehaviour
{
    /// <summary>The star copied for each place; kept hidden itself.</summary>
    public UISprite starItem;

    public string lightSpriteName = "star_light";

    public string darkSpriteName = "star_dark";

    private UIGrid mGrid;
    private List<UISprite> mStars = new List<UISprite>();

    public void Initialize()
    {
        mGrid = GetComponent<UIGrid>();
        if (starItem != null)
        {
            starItem.gameObject.SetActive(false);
        }
    }

    /// <summary>Shows totalNum stars, the first finishNum of them lit.</summary>
    public void RefreshAllStars(int totalNum, int finishNum)
    {
        while (starItem != null && mStars.Count < totalNum)
        {
            GameObject star = Object.Instantiate(starItem.gameObject, transform) as GameObject;
            star.name = starItem.name + mStars.Count;
            mStars.Add(star.GetComponent<UISprite>());
        }
        for (int i = 0; i < mStars.Count; i++)
        {
            mStars[i].gameObject.SetActive(i < totalNum);
            mStars[i].spriteName = i < finishNum ? lightSpriteName : darkSpriteName;
        }
        if (mGrid != null)
        {
            mGrid.Reposition();
        }
    }
}
