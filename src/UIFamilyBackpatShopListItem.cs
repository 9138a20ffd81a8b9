/*
 * Displays one row of the family bid shop. RefreshContent stores the FamilyShopItem and fills the
 * icon, count, cost, base price, bid count, currency icons, sold and unsold markers and the
 * player's own bid. The cost label takes the money color chosen by whether the help-gong balance
 * covers it. A long press on the price area shows a tip with the price factor, and releasing hides
 * it. The parameterless RefreshContent redraws from the stored item, so it needs an earlier call
 * that passed an item.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyBackpatShopListItem : MonoBehaviour
{
	public UITexture icon;
	public UILabel numLabel;
	public UILabel priceLabel;

	public GameObject sellIcon;
	public GameObject unSellIcon;
    public GameObject selectedGameObject;

    public UIBaseGoodsBorder baseGoodsBorder;

    public UILabel basePrice;
    public UILabel backPatLabelNum;

    public GameObject yourPrice;
    public UILabel labelYourPrice;

    public GameObject HelpGongIcon1;
    public GameObject HelpGongIcon2;

    public GameObject DiamondIcon1;
    public GameObject DiamondIcon2;

    public UIEventListener eventShowCoe;
	public FamilyShopItem data
	{
		get;
		private set;
	}

    /// <summary>
    /// A long press fires after 0.3 seconds, and with longPressStopClick set it does not also count
    /// as a click.
    /// </summary>
    void Awake()
    {
        eventShowCoe.onLongPress = ShowTips;
        eventShowCoe.longPressDuration = 0.3f;
        eventShowCoe.longPressStopClick = true;
    }

    void ShowPriceCoe(GameObject go)
    {
        uint priceCoe = (uint)((((float)(data.priceCoe - 10000)) / 10000) * 100);
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_PriceCoeTips", data.priceNum, priceCoe));

    }

    /// <summary>
    /// The coefficient is read as a value over 10000 and shown as the percent above 10000: 12500
    /// gives 2500 / 10000 * 100 = 25. Pressing shows the tip 110 units above the listener, and
    /// releasing disables the tips control.
    /// </summary>
    void ShowTips( GameObject go,bool isPress )
    {
        uint priceCoe = (uint)((((float)(data.priceCoe - 10000)) / 10000) * 100);
        if(isPress)
        {
            MonoSingleton<UICommonManager>.GetInstance().statusTipsControl.ShowStatusTips(Localization.instance.Get("FAMILY_PriceCoeTips", data.priceNum, priceCoe), eventShowCoe.transform, new Vector3(0, 110, 0), eventShowCoe.transform.GetComponent<UIWidget>().height);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().statusTipsControl.controlEnabled = false;
        }
    }

	public void RefreshContent(FamilyShopItem familyShopItem)
	{
		data = familyShopItem;

		icon.mainTexture = familyShopItem.baseShopGoods.GetIconTextrue();
		numLabel.text = familyShopItem.baseShopGoods.num.ToString();
		priceLabel.text = familyShopItem.cost.ToString();
        priceLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(familyShopItem));

        basePrice.text = familyShopItem.basePrice.ToString();

        backPatLabelNum.text = familyShopItem.patNums.ToString();

        SetGivePriceType(familyShopItem.givePriceType);

        // Sold and unsold markers appear only in the present or timeout bid states: a row with
        // bids shows sold, and a row with no bids shows unsold. In any other state both are
        // hidden.
        if (Singleton<FamilyShopManager>.GetInstance().GetBackpatShop().backPatState == (int)Constants.FAMILY_BACKPAT_STATE.FAMILY_BACKPAT_PRESENT || Singleton<FamilyShopManager>.GetInstance().GetBackpatShop().backPatState == (int)Constants.FAMILY_BACKPAT_STATE.FAMILY_BACKPAT_TIMEOUT)
        {
            if (familyShopItem.patNums > 0)
            {
                sellIcon.SetActive(true);
            }
            else
            {
                sellIcon.SetActive(false);
            }
            if (familyShopItem.patNums == 0)
            {
                unSellIcon.SetActive(true);
            }
            else
            {
                unSellIcon.SetActive(false);
            }
        }
        else
        {
            sellIcon.SetActive(false);
            unSellIcon.SetActive(false);
        }
        

        bool isPieced = false;
		BaseShopGoods baseShopGoods = data.baseShopGoods;
		if (baseShopGoods != null && baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
		{
			BaseItem item = baseShopGoods as BaseItem;
			if (item != null)
			{
				isPieced = item.isPieced;
			}
		}
        if (null != baseGoodsBorder)
        {
            baseGoodsBorder.Formart(isPieced, familyShopItem.baseShopGoods.GetQuality());
        }

        // The player's own bid appears only on items they have bid on.
        if(familyShopItem.isBackpat)
        {
            yourPrice.SetActive(true);
            labelYourPrice.text = familyShopItem.myBackpatPrice.ToString();
        }
        else
        {
            yourPrice.SetActive(false);
        }
	}

	public void RefreshContent()
	{
		RefreshContent(data);
	}

	/// <summary>
	/// Write-only; it toggles the selection highlight.
	/// </summary>
	public bool selected
	{
		set
		{
			selectedGameObject.SetActive(value);
		}
	}

    /// <summary>
    ///  检查自己的帮贡是否足够
    /// </summary>
    /// <returns></returns>
    bool IsCurrencyEnough(FamilyShopItem item)
    {
        // Equal amounts count as enough, so a cost of 100 with 100 help gong returns true. The
        // check uses the help-gong count for every item, whatever the item's currency type.
        uint cost = item.cost;
        uint helpGongNum = Singleton<FamilyShopManager>.GetInstance().GetHelpGongNum();
        
        if(helpGongNum >= cost)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any other type value leaves the four icons unchanged.
    /// </summary>
    private void SetGivePriceType(byte type)
    {
        if (type == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_DIAMOND)
        {
            HelpGongIcon1.SetActive(false);

            HelpGongIcon2.SetActive(false);

            DiamondIcon1.SetActive(true);

            DiamondIcon2.SetActive(true);
        }
        else if (type == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_HELP)
        {
            HelpGongIcon1.SetActive(true);

            HelpGongIcon2.SetActive(true);

            DiamondIcon1.SetActive(false);

            DiamondIcon2.SetActive(false);
        }
    }
}
