/*
 * Displays one normal family shop entry: RefreshContent stores the item as data, fills icon,
 * amount, price and sold marker, and switches between a price-colored layout for base goods and a
 * named layout for other types. The parameterless overload redraws from the stored data, which
 * UIFamilyShopControl uses after a purchase; selected only toggles the highlight object.
 */
using UnityEngine;


using Assets.Scripts.Common;

/// <summary>
/// 家族商店窗口商店中物品（非生态圈商店）
/// </summary>
public class UIFamilyShopListItem : MonoBehaviour
{
    public UITexture icon;             //item图片	
    public UILabel numLabel;            //数量
    public UILabel priceLabel;             //价格
    public GameObject sellIcon;             // 卖（已经卖掉的物品）
    public GameObject selectedGameObject;   // 是否被选中
    public UIBaseGoodsBorder baseGoodsBorder;
    public UILabel TaskItemName;            //生态票物品名字
    public GameObject unownState;

    /// <summary>
    /// Set only through RefreshContent, so it is null until the first call.
    /// </summary>
    public FamilyShopItem data
    {
        get;
        private set;
    }
    /// <summary>
    /// 刷新内容
    /// </summary>
    public void RefreshContent(FamilyShopItem familyShopItem)
    {
        //记录信息
        this.data = familyShopItem;
        //刷新物品图片
        icon.mainTexture = familyShopItem.baseShopGoods.GetIconTextrue(); ;
        //刷新物品数量
        numLabel.text = familyShopItem.baseShopGoods.num.ToString();

        // Only base goods color the price by affordability against the current help-gong balance.
        if (familyShopItem.shopItemType == FamilyShopItemType.Type_BaseGoods)
        {
            priceLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(familyShopItem));
            unownState.SetActive(true);
            TaskItemName.gameObject.SetActive(false);
        }
        else
        {
            unownState.SetActive(false);
            TaskItemName.gameObject.SetActive(true);
            TaskItemName.text = familyShopItem.baseShopGoods.name;

        }
        //刷新物品价格
        priceLabel.text = familyShopItem.cost.ToString();
        //刷新售卖状态
        sellIcon.SetActive(familyShopItem.isSell);

        // Only ITEM goods can be pieces; every other type is drawn with an unpieced border.
        bool pieced = false;
        if (this.data.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
        {
            pieced = (this.data.baseShopGoods as BaseItem).isPieced;
        }
        if (null != baseGoodsBorder)
        {
            baseGoodsBorder.Formart(pieced, familyShopItem.baseShopGoods.GetQuality());
        }
    }

    /// <summary>
    /// 刷新内容
    /// </summary>
    public void RefreshContent()
    {
        RefreshContent(this.data);
    }

    /// <summary>
    /// 是否被选中
    /// </summary>
    public bool selected
    {
        set
        {
            selectedGameObject.SetActive(value);
        }
    }
    /// <summary>
    /// True when the balance covers the price, e.g. a balance of 30 against a cost of 30.
    /// </summary>
    bool IsCurrencyEnough(FamilyShopItem item)
    {

        uint cost = item.cost;

        uint helpGongNum = FamilyShopManager.Instance.GetHelpGongNum();

        if (helpGongNum >= cost)
            return true;

        return false;
    }
}
