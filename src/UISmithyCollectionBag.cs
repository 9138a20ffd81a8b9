using System;
using Assets.Scripts.Common;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// Bag for the crafting list; rows are drawn as not equipped and not selected, with only the owned
/// flag passed through.
/// </summary>
public class UISmithyCollectionBag : UIBaseCollectionBag
{
    /// <summary>
    /// refresh bag item.
    /// </summary>
    /// <param name="itemGameObject">item game object.</param>
    /// <param name="baseGoods">data.</param>
    /// <param name="index">index.</param>
    protected override void RefreshItem(GameObject itemGameObject, BaseGoods baseGoods, int index, bool isOwn)
    {
        var item = itemGameObject.GetComponent<UISmithyCollectionBagItem>();
        if (item != null)
        {
            item.RefreshContent(baseGoods as Equipment, false, false, isOwn);
        }
    }
}
