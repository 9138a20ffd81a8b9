using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The "where to get it" window of an item (equipment, material, book): the item, how many are
/// owned (or the count the opener gives) and its description, the dungeons to go to for it and the
/// button that opens the fusion (making items) over it; closing raises onCloseEvent.
/// </summary>
public class UITeammateItemDungeonControl : UIBaseControl
{
    public delegate void CloseEvent();

    public UITexture itemIcon;
    public UILabel itemName;
    public UILabel itemCount;
    public UILabel itemDesc;
    public GameObject closeButton;
    public GameObject fusionButton;

    /// <summary>Run with the tapped fusion button, for the hall manager (it opens the fusion collection).</summary>
    public UIEventListener.VoidDelegate onFusionClick;

    /// <summary>The dungeons to go to for the item.</summary>
    public UITeammateItemDungeonInfo ItemDungeonInfo;

    /// <summary>Raised when the window is closed.</summary>
    public event CloseEvent onCloseEvent;

    private BaseGoods mItem;

    /// <summary>The item shown (null before RefreshItem).</summary>
    public BaseGoods item
    {
        get { return mItem; }
    }

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
        if (fusionButton != null)
        {
            UIEventListener.Get(fusionButton).onClick = FusionClickHandler;
        }
    }

    public GameObject GetNewbieGuideFusionButton()
    {
        return fusionButton;
    }

    /// <summary>Shows the item with the number owned.</summary>
    public void RefreshItem(BaseGoods goods)
    {
        RefreshItem(goods, -1);
    }

    /// <summary>Shows the item; a count below 0 means the number owned.</summary>
    public void RefreshItem(BaseGoods goods, int count)
    {
        mItem = goods;
        if (goods == null)
        {
            return;
        }
        if (itemIcon != null)
        {
            itemIcon.mainTexture = goods.GetIconTextrue();
        }
        if (itemName != null)
        {
            itemName.text = goods.name;
        }
        if (itemCount != null)
        {
            uint owned = count >= 0 ? (uint)count : MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(goods.id, goods.goodsType);
            itemCount.text = owned.ToString();
        }
        if (itemDesc != null)
        {
            itemDesc.text = goods.GetDesc();
        }
        if (ItemDungeonInfo != null && ItemDungeonInfo.normalList != null)
        {
            ItemDungeonInfo.normalList.RefreshContent(GetPassedDungeons());
        }
    }

    /// <summary>
    /// The dungeons listed: those the role has cleared, in the table's order (the dungeon table
    /// names no drops, so the list is not narrowed to the item).
    /// </summary>
    private static ListView<DungeonInfo> GetPassedDungeons()
    {
        ListView<DungeonInfo> all = Singleton<DungeonDataManager>.GetInstance().GetList();
        ListView<DungeonInfo> passed = new ListView<DungeonInfo>();
        for (int i = 0; i < all.Count; i++)
        {
            if (DungeonSerialize.GetSerialize().IsDungeonPassed(all[i].wID))
            {
                passed.Add(all[i]);
            }
        }
        return passed;
    }

    private void FusionClickHandler(GameObject go)
    {
        if (onFusionClick != null)
        {
            onFusionClick(go);
        }
    }

    public override void OnBack()
    {
        CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (onCloseEvent != null)
        {
            onCloseEvent();
        }
    }
}
