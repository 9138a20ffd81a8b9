/*
 * Manages a grid of pooled property rows for the wing upgrade view, like the star grid, with null
 * checks on grid. Initialize registers the prefab, falling back to a default path when none is
 * set, and keeps the pool id. InsertAndGetItem then adds rows, Reposition lays them out, and the
 * grid's completion is passed on through RepositionCompleteEvent. Clear frees every row and
 * Dispose releases the prefab from the pool.
 */
using Assets.Scripts.Common; using System; using System.Collections.Generic; using UnityEngine;

//grids for family legion properties
public class UIFWingUpgradeLevelPropertyGrids : MonoBehaviour
{
    public UIGridExtended grid;
    [HideInInspector]
    //path of properties prefab for instantiate
    public string itemPrefabPath;

    //property item is overlap when any item instantiated , so we add a init position Y offset 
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
            itemPrefabPath = "UIPrefabs/Family/wing/UIFWingUpgradeProperty";
        }

        PrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, 1);
    }

    public void Clear()
    {
        if (grid != null)
        {
            while (grid.transform.childCount > 0)
            {
                // Each call must detach the first child from the grid, or the childCount loop
                // never ends.
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.transform.GetChild(0).gameObject);
            }
        }
    }

    //get an empty gameobject ready to setup
    public GameObject InsertAndGetItem()
    {
        // Returns null when no grid is assigned, so callers should check the result before setting
        // it up.
        if (null == grid)
        {
            return null;
        }

        GameObject newItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(PrefabID,
                                                                                         grid.transform,
                                                                                           true, true, true, true);
        

        return newItem;
    }

    public void Reposition()
    {
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    void RepositionCompleteHandler()
    {
        if (RepositionCompleteEvent != null)
        {
            RepositionCompleteEvent();
        }
    }

    public void Dispose()
    {
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(PrefabID);
    }

}
