using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The "where to get it" window of an item (equipment, material, book): the item, how many are
/// owned (or the count the opener gives) and its description; closing raises onCloseEvent.
/// </summary>
public class UITeammateItemDungeonControl : UIBaseControl
{
    public delegate void CloseEvent();

    public UITexture itemIcon;
    public UILabel itemName;
    public UILabel itemCount;
    public UILabel itemDesc;
    public GameObject closeButton;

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
