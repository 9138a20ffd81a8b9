/*
 * Fills each bag cell by passing its goods and ownership to the cell's
 * UIBackPackCollectionBagItem, always unselected; cells without that component are skipped.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 背包收集器 ItemBag
/// </summary>

public class UIBackPackCollectionBag : UIBaseCollectionBag
{

    protected override void RefreshItem(GameObject itemGameObject, BaseGoods baseGoods, int index, bool isOwn)
    {
        UIBackPackCollectionBagItem item = itemGameObject.GetComponent<UIBackPackCollectionBagItem>();
        if (item != null)
        {
            item.RefreshContent(baseGoods, false, isOwn);
        }
    }
}
