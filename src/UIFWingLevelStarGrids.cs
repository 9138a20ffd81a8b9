/*
 * Builds a row of star icons from a pooled prefab inside a UIGridExtended. Initialize must run
 * first to register the prefab and get PrefabID; RefreshAllStars then frees the old stars, adds
 * new ones lit or dark, and repositions the grid. The grid's completion event is forwarded as
 * RepositionCompleteEvent, and Dispose releases the pooled prefab.
 */
using Assets.Scripts.Common; using System; using System.Collections.Generic; using UnityEngine;

public class UIFWingLevelStarGrids : MonoBehaviour
{
    public UIGridExtended grid;
    [HideInInspector]//星星的动态资源路径
    public string itemPrefabPath;

    public int OffsetY;
    
    public delegate void CostItemGridDelegate();

    [NonSerialized]
    [HideInInspector]
    public int PrefabID = 0;

    public event CostItemGridDelegate RepositionCompleteEvent;


    public void Initialize()
    {
        grid.CompleteEvent += RepositionCompleteHandler;
        if (string.IsNullOrEmpty(itemPrefabPath))
        {
            itemPrefabPath = "UIPrefabs/Family/wing/FWingUpgradeStar";
        }

        // The pool id returned here is what InsertAndGetItem uses, so calling it before Initialize
        // uses id 0.
        PrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, 1);
    }

    public void Clear()
    {
        // The loop ends only because each FreePrefab call takes the first child out of the grid;
        // otherwise childCount would not drop.
        while (grid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.transform.GetChild(0).gameObject);
        }
    }

    //get an empty gameobject that ready to setup
    public GameObject InsertAndGetItem()
    {
        GameObject newItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(PrefabID,
                                                                                         grid.transform,
                                                                                           true, true, true, true);
        return newItem;
    }

    public void Reposition()
    {
        grid.Reposition();
    }

    void RepositionCompleteHandler()
    {
        if (RepositionCompleteEvent != null)
        {
            RepositionCompleteEvent();
        }
    }

    /// <summary>
    /// Example: 5 total and 2 lit gives two lit stars followed by three dark ones; a child without
    /// a UIFWingUpgradeStar still takes its slot in the grid.
    /// </summary>
    public void RefreshAllStars(int totalStars, int lightStars)
    {
        Clear();

        uint accum = 0;
        for (int i = 0; i < totalStars; i++ )
        {
            GameObject newItem = InsertAndGetItem();
            UIFWingUpgradeStar item = newItem.GetComponent<UIFWingUpgradeStar>();
            if (item != null)
            {
                if (accum < lightStars)
                {
                    item.SetToLight();
                    accum++;
                }
                else
                {
                    item.SetToDark();
                }
            }
        }

        Reposition();
    }

    public void Dispose()
    {
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(PrefabID);
    }

}
