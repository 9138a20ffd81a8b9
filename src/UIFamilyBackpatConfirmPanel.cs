/*
 * Shows a confirmation panel for bidding on one family shop item. RefreshContent fills the icon,
 * name, owned count, description, equipment properties, base price, own bid and currency icons
 * from a FamilyShopItem, and clears the bid input. Initialize must run first so the confirm and
 * cancel buttons reach their handlers. Confirm checks that the typed bid is not blank and that
 * family money is not negative, then opens an OK/Cancel box whose OK callback parses the bid as a
 * uint and sends RequestBackPat with the item code and count. The currency type saved during
 * refresh picks the currency word used in that box, and cancel only raises CancelEvent.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyBackpatConfirmPanel : MonoBehaviour
{
	public delegate void ConfirmDelegate();
    public GameObject confirmButton;
    public GameObject cancelButton;

	public UITexture icon;

	public UILabel nameLabel;
	public UILabel ownLabel;
	public UILabel descLabel;
	public UILabel propertyLabel;

	public GameObject[] currencyTypeLabel;


    public event ConfirmDelegate ConfirmEvent;
    public event ConfirmDelegate CancelEvent;

    public UIBaseGoodsBorder baseGoodsBorder;
    public FamilyShopItem shopItem;

    public GameObject iconGameObject;
    public Vector3 centerIconPosition;
    public Vector3 leftIconPosition;

    public GameObject backpatHavePat;
    public GameObject backpatNotPat;

    public UILabel labelBaseNum;
    public UILabel labelGivePriceNum;

    public UILabel labelBasePrice;
    public UILabel labelHaveGivePrice;

    public UIInput myGivePrice;

    public GameObject HelpGongIcon1;
    public GameObject HelpGongIcon2;
    public GameObject HelpGongIcon3;


    public GameObject DiamondIcon1;
    public GameObject DiamondIcon2;
    public GameObject DiamondIcon3;

    /// <summary>
    /// Currency type of the shown item, saved by RefreshContent so ConfirmClickHandler can name the
    /// right currency in its prompt.
    /// </summary>
    byte mCurrencyType;

    /// <summary>
    /// Must be called once before use; until then the buttons have no click handlers. Assigning
    /// onClick replaces any earlier handler instead of adding another one.
    /// </summary>
    public void Initialize()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
    }

	public void RefreshContent(FamilyShopItem shopItem)
	{
        // A null item changes nothing, so the panel keeps showing whatever the previous refresh
        // set.
        if (null == shopItem)
        {
            return;
        }
        this.shopItem = shopItem;


        icon.mainTexture = shopItem.baseShopGoods.GetIconTextrue();
        nameLabel.text = shopItem.baseShopGoods.name;

        // Equipment and equipment pieces show a property list with the icon moved left; other
        // goods clear the list and center the icon. A piece with no equipment config for its id
        // changes neither, so the label and icon keep the previous item's state.
        if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
        {
            propertyLabel.text = GetEquipmentPropertyDesc(shopItem.baseShopGoods as Equipment);
            iconGameObject.transform.localPosition = leftIconPosition;
        }
        else if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM && (shopItem.baseShopGoods as BaseItem).itemType == PkgData.ItemType.EQUIP_PIECE)
        {
            PkgData.EquipDetailConf conf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)shopItem.baseShopGoods.id);
            if (null != conf)
            {
                propertyLabel.text = GetEquipmentPropertyDesc(BaseGoodsUtil.CreateEquipment(conf.wID));
                iconGameObject.transform.localPosition = leftIconPosition;
            }
        }
        else
        {
            propertyLabel.text = null;
            iconGameObject.transform.localPosition = centerIconPosition;
        }

        descLabel.text = shopItem.baseShopGoods.GetDesc();
        ownLabel.text = Localization.instance.Get("HasGetNum", MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(shopItem.baseShopGoods.id, shopItem.baseShopGoods.goodsType));

        // Only items can be pieces; the flag goes with the quality to the border's Formart.
        bool isPieced = false;
        if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
        {
            BaseItem item = this.shopItem.baseShopGoods as BaseItem;
            if (item != null)
            {
                isPieced = item.isPieced;
            }
        }
        baseGoodsBorder.Formart(isPieced, this.shopItem.baseShopGoods.GetQuality());

        SetGivePriceType(shopItem.givePriceType);

        mCurrencyType = shopItem.givePriceType;

        // An item the player has already bid on shows the bid marker and disables the confirm
        // button, so a second bid can't be started from here.
        if(shopItem.isBackpat)
        {
            backpatHavePat.SetActive(true);
            backpatNotPat.SetActive(false);
            confirmButton.GetComponent<UIBaseButton>().SetEnable(false,false);
        }
        else
        {
            backpatHavePat.SetActive(false);
            backpatNotPat.SetActive(true);
            confirmButton.GetComponent<UIBaseButton>().SetEnable(true,false);
        }
        
        // Both labels show the goods count followed by the localized piece suffix; for example, a
        // num of 5 shows "5" and then that suffix.
        labelBaseNum.text = shopItem.baseShopGoods.num.ToString() + Localization.instance.Get("FAMILY_NUM_PIECE");
        labelGivePriceNum.text = shopItem.baseShopGoods.num.ToString() + Localization.instance.Get("FAMILY_NUM_PIECE");
        labelHaveGivePrice.text = shopItem.myBackpatPrice.ToString();
        labelBasePrice.text = shopItem.basePrice.ToString();

        // Cleared on every refresh so a bid typed for one item is not carried over to the next.
        myGivePrice.value = string.Empty;
	}

    void ConfirmClickHandler(GameObject go)
    {
        string typeStr;
        // Any currency type other than diamond is named with the help-gong text.
        if (mCurrencyType == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_DIAMOND)
        {
            typeStr = Localization.instance.Get("Diamond");
        }
        else
        {
            typeStr = Localization.instance.Get("FAMILY_HELP_GONG");
        }

        if ( !string.IsNullOrEmpty(myGivePrice.value) )
        {
            // The OK/Cancel box opens only while family money is zero or more; a negative balance
            // shows a tip instead, and no request can be sent.
            if (Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyMoney >= 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_CONFIRM_PAT", myGivePrice.value, typeStr, this.shopItem.baseShopGoods.name, this.shopItem.baseShopGoods.num), UIMessageBox.Type.OKCancel, ConfirmBackpatItem);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_MAINTAIN_MONEY_NOT_ENOUGH_FOR_PAT"));
            }
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_INPUT_NOT_BLANK"));
        }

    }

    /// <summary>
    /// Runs as the OK callback of the message box and reads the input again at that moment, so the
    /// price sent is whatever the field holds when OK is pressed.
    /// </summary>
    void ConfirmBackpatItem(UIMessageBox mb)
    {
        uint price;
        if(myGivePrice.value != null && uint.TryParse(myGivePrice.value, out price))
        {
            // Non-numeric, negative or too-large input such as "-5" or "5000000000" sends no
            // request.
            Singleton<FamilyShopManager>.GetInstance().RequestBackPat(shopItem.code, shopItem.baseShopGoods.num, price);
        }
    }

    void CancelClickHandler(GameObject go)
    {
        if (CancelEvent != null)
        {
            CancelEvent();
        }
    }


    /// <summary>
    /// Builds one line for each main property and then each secondary property, joined by newlines
    /// with none at the start. Zero ids and hidden property types are skipped, and the result is
    /// null when no line is added. Main values are rounded to one decimal. Percentage secondary
    /// values are divided by 100 and rounded to two decimals, so 1250 becomes 12.5%.
    /// </summary>
    private string GetEquipmentPropertyDesc(Equipment equipment)
    {
        string desc = null;
        int len = equipment.data.MainProp.Length;
        for (int i = 0; i < len; i++)
        {
            if (equipment.data.MainProp[i] != 0)
            {
                BattleEnum.FightProType ntype = Equipment.GetProTypeByDataId((uint)equipment.data.MainProp[i]);
                if (Equipment.IsHideProperty(ntype))
                    continue;

                string name = Equipment.GetFightProTypeString(ntype) + " :";
                float ptnum = (float)System.Math.Round(equipment.GetPro(ntype), 1);
                if (desc != null) desc += "\n";
                desc += name + ptnum;
            }
        }

        len = equipment.data.SlaveProp.Length;
        for (int i = 0; i < len; i++)
        {
            if (equipment.data.SlaveProp[i] != 0)
            {
                BattleEnum.FightProType stype = Equipment.GetProTypeByDataId((uint)equipment.data.SlaveProp[i]);

                if (Equipment.IsHideProperty(stype))
                    continue;

                string name = Equipment.GetFightProTypeString(stype) + " :";
                float ptnum = (float)System.Math.Round(equipment.GetPro(stype), 1);
                bool precent = Character.IsPrecentage(stype);
                if (desc != null) desc += "\n";

                if (precent)
                {
                    desc += name + System.Math.Round((ptnum / 100), 2) + "%";
                }
                else
                {
                    desc += name + ptnum;
                }
            }
        }

        return desc;
    }

    /// <summary>
    /// A type that is neither diamond nor help gong leaves all six icons as they were.
    /// </summary>
    private void SetGivePriceType(byte type)
    {
        if (type == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_DIAMOND)
        {
            HelpGongIcon1.SetActive(false);
            HelpGongIcon2.SetActive(false);
            HelpGongIcon3.SetActive(false);
            DiamondIcon1.SetActive(true);
            DiamondIcon2.SetActive(true);
            DiamondIcon3.SetActive(true);
        }
        else if (type == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_HELP)
        {
            HelpGongIcon1.SetActive(true);
            HelpGongIcon2.SetActive(true);
            HelpGongIcon3.SetActive(true);
            DiamondIcon1.SetActive(false);
            DiamondIcon2.SetActive(false);
            DiamondIcon3.SetActive(false);
        }
    }
}
