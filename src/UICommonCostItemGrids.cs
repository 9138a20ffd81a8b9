using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The grid of cost cells (UICommonCostItem copies of itemPrefabPath, from the resources pool).
/// </summary>
public class UICommonCostItemGrids : MonoBehaviour
{
    public UIGrid grid;

    public string itemPrefabPath = "UIPrefabs/Common/UICommonCostItem";

    private int mPrefabID = -1;

    /// <summary>Registers the cell prefab; call once.</summary>
    public void Initialize()
    {
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, 1);
    }

    /// <summary>Gives every cell back to the pool.</summary>
    public void Clear()
    {
        while (grid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>Adds a cell at the end of the grid and returns it.</summary>
    public GameObject InsertAndGetItem()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, grid.transform);
    }

    public void Reposition()
    {
        grid.Reposition();
    }

    public void SetAllUnselected()
    {
        UICommonCostItem[] items = grid.GetComponentsInChildren<UICommonCostItem>();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].selected = false;
        }
    }
}
