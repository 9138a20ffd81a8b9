/*
 * Keeps a grid of pooled cost items. Initialize registers the item prefab with the shared
 * UIResourcesPool, using a default path when none is set, and stores the returned PrefabID, which
 * InsertAndGetItem and Dispose later use. Clear returns every grid child to the pool, and
 * Reposition lays out the grid and passes the grid's completion on through
 * RepositionCompleteEvent. GetHeight, GetListItem and SetAllUnselected each scan the
 * UIFWingCostItem components under the grid.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using Object = UnityEngine.Object;

public class UICostItemGrids:MonoBehaviour 
{
    public delegate void CostItemGridDelegate();
    public UIGridExtended grid;
    [HideInInspector]
    public string itemPrefabPath;
    [System.NonSerialized]
    [HideInInspector]
    public int PrefabID;
    public int OffsetY = 0;

    public event CostItemGridDelegate RepositionCompleteEvent;

    public void Initialize()
    {
        grid.CompleteEvent += RepositionCompleteHandler;
        if (string.IsNullOrEmpty(itemPrefabPath))
            itemPrefabPath = "UIPrefabs/Family/wing/FWingCostItem";

        // PrefabID is set only here, so Initialize must run before InsertAndGetItem or Dispose.
        PrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, 1);
    }

    public void Clear()
    {
        if (grid is UIGridCustomBackground)
            ((UIGridCustomBackground)grid).RemoveBackItems();

        // Each pass frees child 0, so the loop relies on FreePrefab taking that child out from
        // under the grid transform.
        while (grid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.transform.GetChild(0).gameObject);
        }
    }

    public GameObject InsertAndGetItem()
    {
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(PrefabID, grid.transform);
        return go;
    }

    public void Reposition()
    {
        grid.Reposition();
    }

    private void RepositionCompleteHandler()
    {
        if (RepositionCompleteEvent != null)
            RepositionCompleteEvent();
    }

    public float GetHeight()
    {
        var list = grid.GetComponentsInChildren<UIFWingCostItem>();
        // Row count rounds up, for example 7 items with maxPerLine 3 give 3 rows.
        int line = Mathf.CeilToInt((float)list.Length / (float)grid.maxPerLine);
        // An empty grid returns only the offset terms, without the extra 20 the filled case adds.
        if (line == 0)
            return -grid.transform.localPosition.y + OffsetY;

        // With 3 rows, cellHeight 100, verticalGap 10, a local y of -50 and OffsetY 0, the height
        // is 300 + 20 + 50 + 0 + 20 = 390.
        return line * grid.cellHeight + (line - 1) * grid.verticalGap - grid.transform.localPosition.y + OffsetY+20;
    }

    public GameObject GetListItem(BaseGoods baseGoods)
    {
        var list = grid.GetComponentsInChildren<UIFWingCostItem>();

        for (int i = 0; i < list.Length; i++)
        {
            // Returns the first item whose data matches, or null when no item matches.
            if (baseGoods == list[i].data)
            {
                return list[i].gameObject;
            }
        }

        return null;
    }

    public void SetAllUnselected()
    {
        var fwingitems = grid.GetComponentsInChildren<UIFWingCostItem>();
        for(int i = 0; i < fwingitems.Length; i++)
        {
            fwingitems[i].selected = false;
        }
    }

    public void Dispose()
    {
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(PrefabID);
    }
}
