/*
 * Runs a family-shop confirmation dialog in one of two modes: buying a shop item with
 * contribution, or handing an item in for the daily task. Initialize stores the mode and wires the
 * buttons. RefreshContent fills the labels for one FamilyShopItem. The count field, the plus and
 * minus taps and the long-press timers keep mCurBuyNum between 1 and the goods' num, and refresh
 * either the total cost or the put-on reward labels. Confirming shows an OK/Cancel message box
 * that raises ConfirmEvent with the count; cancel raises CancelEvent at once.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class UIFamilyShopConfirmPanel : MonoBehaviour
{
    /// <summary>
    /// ConfirmDelegate receives the count chosen when the player accepts the message box;
    /// CancelDelegate carries nothing.
    /// </summary>
    public delegate void ConfirmDelegate(uint buyNum);
    public delegate void CancelDelegate();
    public GameObject confirmButton;
    public GameObject cancelButton;
    public UITexture icon;
    public UILabel nameLabel;
    public UILabel ownLabel;
    public UILabel descLabel;
    public UILabel propertyLabel;
    public UILabel buyNumLabel;
    public UILabel costLabel;
    /// <summary>
    /// Item currently shown; RefreshContent sets it and every handler reads it, so the handlers
    /// assume RefreshContent has already run.
    /// </summary>
    public FamilyShopItem shopItem;
    public UIInput buyNumInput;
    public GameObject addBtn;
    public GameObject minusBtn;
    public UIBaseGoodsBorder baseGoodsBorder;
    public GameObject iconGameObject;
    /// <summary>
    /// RefreshContent moves iconGameObject to leftIconPosition when a property list is shown beside
    /// it (equipment or equipment pieces), and to centerIconPosition otherwise.
    /// </summary>
    public Vector3 centerIconPosition;
    public Vector3 leftIconPosition;
    /// <summary>
    /// Count currently chosen; it starts at 0 and is written by the input-change handler and the
    /// plus/minus tap handlers. The reward computations, the cost check and ConfirmEvent all read
    /// it.
    /// </summary>
    private uint mCurBuyNum;
    public UILabel LabelPutOnGet;    //上交可获得的帮贡
    public UILabel maintainLabel;    //帮贡对应的建设度
    private FamilypanelType mType;       //用于区分打开 兑换属于帮贡商品   还是 上交物品为日常任务使用
    public GameObject explainGameobject;     //上交物品日常任务，额外说明文字
    public UILabel detailExplainTitle;       //上交物品日常任务，额外说明文字标题
    public UILabel detailExplainContent;       //上交物品日常任务，额外说明文字内容
    public UILabel havePutOnLabel;           //上交物品日常任务，今日已上交数目
    public GameObject familyMoneyIcon;
    public GameObject buildPowerIcon;
    /// <summary>
    /// Stays true until the first plus/minus tap or any long press; while it is true, a tap shows
    /// the long-press hint tip once before acting.
    /// </summary>
    public bool isFirstClick = true;
    /// <summary>
    /// Each flag is set by the first tick of its long-press timer and cleared on release; a press
    /// only adds a timer while its flag is false.
    /// </summary>
    private bool bStartGrowTimer;
    private bool bStartLowerTimer;

    /// <summary>
    /// Six pieces of the dialog's left side that ShowOrHideLeftPanel toggles together; they are
    /// hidden when the player owns none of the item.
    /// </summary>
    public GameObject confirmLeftPart1;
    public GameObject confirmLeftPart2;
    public GameObject confirmLeftPart3;
    public GameObject confirmLeftPart4;
    public GameObject confirmLeftPart5;
    public GameObject confirmLeftPart6;


    /// <summary>
    /// event
    /// </summary>

    public event ConfirmDelegate ConfirmEvent;
    public event CancelDelegate CancelEvent;


    /// <summary>
    /// api
    /// </summary>
    public uint GetCurNum()
    {
        return mCurBuyNum;
    }

    /// <summary>
    /// Put-on mode sends confirm to ConfirmClickPutOnHandler and shows the explanation block; any
    /// other mode sends it to ConfirmClickHandler and hides that block. Plus and minus each get a
    /// click handler that steps by one and a long-press handler that runs a timer. The count
    /// field's change callback goes to InputChangeHandler.
    /// </summary>
    public void Initialize(FamilypanelType type)
    {
        mType = type;
        if (type == FamilypanelType.PutOnTaskPanel)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickPutOnHandler;
            if (explainGameobject != null)
            {
                explainGameobject.SetActive(true);
            }
        }
        else
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
            if (explainGameobject != null)
            {
                explainGameobject.SetActive(false);
            }
        }

        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
        UIEventListener.Get(addBtn).onClick = AddNumHandler;
        UIEventListener.Get(addBtn).onLongPress = AddNumBtnPressHandle;
        UIEventListener.Get(minusBtn).onLongPress = SubNumBtnPressHandle;
        UIEventListener.Get(minusBtn).onClick = MinusNumHandler;
        buyNumInput.onChange.Add(new EventDelegate(InputChangeHandler));
    }

    /// <summary>
    /// Fills the dialog for one item: icon, name, property text, description, owned count, unit
    /// cost with its affordability colour, quality border, and a count field reset to "1". When the
    /// daily-task labels are assigned, it also builds the explanation text. In put-on mode it fills
    /// the reward labels from mCurBuyNum.
    /// </summary>
    public void RefreshContent(FamilyShopItem shopItem)
    {
        this.shopItem = shopItem;
        icon.mainTexture = shopItem.baseShopGoods.GetIconTextrue();
        nameLabel.text = shopItem.baseShopGoods.name;

        // Equipment shows its own property list; an equipment piece shows the properties of the
        // equipment built from the piece config's wID. Both place the icon on the left.
        if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
        {
            Equipment equip = shopItem.baseShopGoods as Equipment;
            propertyLabel.text = GetEquipmentPropertyDesc(equip);
            iconGameObject.transform.localPosition = leftIconPosition;
        }
        else if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM &&
            (shopItem.baseShopGoods as BaseItem).itemType == PkgData.ItemType.EQUIP_PIECE)
        {
            PkgData.EquipDetailConf pieconfig = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)shopItem.baseShopGoods.id);
            // If no config matches the piece ID, this method touches neither the property label
            // nor the icon position.
            if (pieconfig != null)
            {
                propertyLabel.text = GetEquipmentPropertyDesc(BaseGoodsUtil.CreateEquipment((uint)pieconfig.wID));
                iconGameObject.transform.localPosition = leftIconPosition;
            }
        }
        else
        {
            propertyLabel.text = null;
            iconGameObject.transform.localPosition = centerIconPosition;
        }
        descLabel.text = shopItem.baseShopGoods.GetDesc();
        uint hasGetNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(shopItem.baseShopGoods.id, shopItem.baseShopGoods.goodsType);
        ownLabel.text = Localization.instance.Get("HasGetNum", hasGetNum);

        //当前没有时隐藏装备祈福界面
        if (hasGetNum == 0)
        {
            ShowOrHideLeftPanel(false);
        }
        else
        {
            ShowOrHideLeftPanel(true);
        }

        costLabel.text = shopItem.cost.ToString();
        // The label shows one unit's cost, while the colour comes from IsCurrencyEnough, which
        // multiplies by mCurBuyNum as it stands before the field is reset below.
        costLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(shopItem));

        bool pieced = false;
        if (this.shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
        {
            BaseItem item = this.shopItem.baseShopGoods as BaseItem;
            if (item != null)
            {
                pieced = item.isPieced;
            }
        }
        // Only ITEM goods can be flagged as pieced for the border; every other goods type is
        // formatted as not pieced.
        this.baseGoodsBorder.Formart(pieced, this.shopItem.baseShopGoods.GetQuality());

        buyNumInput.value = "1";

        // The explanation block is filled only when all three of its labels are assigned; the
        // icons and content text also need both currency icons assigned.
        if (detailExplainTitle != null && detailExplainContent != null && havePutOnLabel != null)
        {
            string titleDesc = Localization.instance.Get("FAMILY_EVERYDAY_CHANGE_EXPLAIN", this.shopItem.baseShopGoods.name);
            string txtDesc = string.Empty;
            int count = Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList().Count;
            detailExplainTitle.text = titleDesc;
            uint putonCounts = Singleton<FamilyManager>.GetInstance().GetCurPutOnByID(shopItem.baseShopGoods.id);
            havePutOnLabel.text = Localization.instance.Get("FAMILY_TASK_TODAY_HAVE_PUT_ON", putonCounts.ToString());

            if (familyMoneyIcon != null && buildPowerIcon != null)
            {
                if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
                {
                    familyMoneyIcon.SetActive(true);
                    buildPowerIcon.SetActive(false);

                    // Adds one line, ending in a newline, for each maintenance row whose dwItemID
                    // matches this item. Rows whose upper limit equals 1000000 use the _SPECIAL
                    // key, which is given no upper limit. This branch shows family money per row;
                    // the else branch shows build power with the _2 keys.
                    for (int i = 0; i < count; i++)
                    {
                        var row = Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[i];
                        if (this.shopItem.baseShopGoods.id == row.dwItemID)
                        {
                            if (row.dwExchangUpLimit == 1000000)
                            {
                                txtDesc += Localization.instance.Get("FAMILY_EVERYDAY_CHANGE_EXPLAIN_ITEM_SPECIAL", row.dwExchangLowLimit, row.dwHelpGong, row.dwFamilyMoney);
                            }
                            else
                            {
                                txtDesc += Localization.instance.Get("FAMILY_EVERYDAY_CHANGE_EXPLAIN_ITEM", row.dwExchangLowLimit, row.dwExchangUpLimit, row.dwHelpGong, row.dwFamilyMoney);
                            }
                            txtDesc += "\n";
                        }
                    }

                    detailExplainContent.text = txtDesc;
                }
                else
                {
                    familyMoneyIcon.SetActive(false);
                    buildPowerIcon.SetActive(true);

                    for (int i = 0; i < count; i++)
                    {
                        var row = Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[i];
                        if (this.shopItem.baseShopGoods.id == row.dwItemID)
                        {
                            if (row.dwExchangUpLimit == 1000000)
                            {
                                txtDesc += Localization.instance.Get("FAMILY_EVERYDAY_CHANGE_EXPLAIN_ITEM_SPECIAL_2", row.dwExchangLowLimit, row.dwHelpGong, row.dwBuildPower);
                            }
                            else
                            {
                                txtDesc += Localization.instance.Get("FAMILY_EVERYDAY_CHANGE_EXPLAIN_ITEM_2", row.dwExchangLowLimit, row.dwExchangUpLimit, row.dwHelpGong, row.dwBuildPower);
                            }
                            txtDesc += "\n";
                        }
                    }

                    detailExplainContent.text = txtDesc;
                }
            }
        }

        // In put-on mode, shows the contribution returned for the count, plus either maintenance
        // money or build power as chosen by IsMoneyOrBuildPower. The same block is repeated in the
        // three count handlers.
        if (mType == FamilypanelType.PutOnTaskPanel)
        {
            if (LabelPutOnGet != null)
            {
                uint paybackBoon = Singleton<FamilyManager>.GetInstance().ComputePutOnGetHelpGong(shopItem.baseShopGoods.id, mCurBuyNum);
                LabelPutOnGet.text = paybackBoon.ToString();
            }

            if (maintainLabel != null)
            {
                if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetMaitainMoney(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
                else
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetBuildPower(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
            }
        }
    }

    private void ShowOrHideLeftPanel(bool showOrHide)
    {
        // Does nothing unless all six parts are assigned, so a layout missing any of them keeps
        // its left side as authored.
        if (confirmLeftPart1 != null && confirmLeftPart2 != null && confirmLeftPart3 != null && confirmLeftPart4 != null && confirmLeftPart5 != null && confirmLeftPart6 != null)
        {
            if (showOrHide)
            {
                confirmLeftPart1.SetActive(true);
                confirmLeftPart2.SetActive(true);
                confirmLeftPart3.SetActive(true);
                confirmLeftPart4.SetActive(true);
                confirmLeftPart5.SetActive(true);
                confirmLeftPart6.SetActive(true);
            }
            else
            {
                confirmLeftPart1.SetActive(false);
                confirmLeftPart2.SetActive(false);
                confirmLeftPart3.SetActive(false);
                confirmLeftPart4.SetActive(false);
                confirmLeftPart5.SetActive(false);
                confirmLeftPart6.SetActive(false);
            }
        }
    }
    /// <summary>
    /// private
    /// </summary>
    private void InputChangeHandler()
    {
        // Runs on every edit of the count field; an empty field is ignored and leaves mCurBuyNum
        // unchanged. Otherwise the text is parsed and clamped to between 1 and the goods' num,
        // written back if clamped, stored in mCurBuyNum, and the current mode's labels are
        // refreshed.
        if (!string.IsNullOrEmpty(buyNumInput.value))
        {
            uint inputNum;
            try
            {
                // Negative numbers fall back to 1 and too-large numbers to the maximum. A
                // FormatException also falls back to 1.
                inputNum = System.Convert.ToUInt32(buyNumInput.value);
            }
            catch (System.FormatException e)
            {
                inputNum = 1;
            }
            catch (System.OverflowException e)
            {
                inputNum = buyNumInput.value.TrimStart().StartsWith("-") ? 1u : uint.MaxValue;
            }
            // Example with num 10: "abc" parses as 1; "0" becomes 1 and the field shows "1"; "25"
            // is rewritten to "10"; "7" is kept as 7.
            if (inputNum <= 1)
            {
                // 数量小于1是重置为1
                buyNumInput.value = "1";
                inputNum = 1;
            }
            else if (inputNum > shopItem.baseShopGoods.num)
            {
                // 输入超过现有数量时设置为最大值
                buyNumInput.value = shopItem.baseShopGoods.num.ToString();
                inputNum = shopItem.baseShopGoods.num;
            }
            mCurBuyNum = inputNum;

            if (mType == FamilypanelType.ExchangeShopPanel)
            {
                // Total cost is unit cost times count, e.g. 20 × 3 = 60. The colour compares that
                // total with the contribution balance from FamilyShopManager.
                costLabel.text = (shopItem.cost * inputNum).ToString();
                costLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(shopItem));
            }
            else if (mType == FamilypanelType.PutOnTaskPanel)
            {
                if (LabelPutOnGet != null)
                {
                    uint paybackBoon = Singleton<FamilyManager>.GetInstance().ComputePutOnGetHelpGong(shopItem.baseShopGoods.id, mCurBuyNum);
                    LabelPutOnGet.text = paybackBoon.ToString();
                }

                if (maintainLabel != null)
                {
                    if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
                    {
                        uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetMaitainMoney(shopItem.baseShopGoods.id, mCurBuyNum);
                        maintainLabel.text = maintain.ToString();
                    }
                    else
                    {
                        uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetBuildPower(shopItem.baseShopGoods.id, mCurBuyNum);
                        maintainLabel.text = maintain.ToString();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Uses mCurBuyNum rather than the text in the field, so callers set mCurBuyNum first. Example:
    /// cost 20, count 3 and balance 50 give 60 &gt; 50, so it returns false.
    /// </summary>
    private bool IsCurrencyEnough(FamilyShopItem item)
    {
        uint cost = item.cost * mCurBuyNum;
        uint hasMoney = Singleton<FamilyShopManager>.GetInstance().GetHelpGongNum();
        if (hasMoney >= cost)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Exchange-mode confirm: the prompt shows total cost, currency text, item name and count, and
    /// its OK callback is ConfirmItem. When the family-money check fails, only a 1.5 s tip is shown
    /// and no event is raised.
    /// </summary>
    private void ConfirmClickHandler(GameObject go)
    {
        uint needCost = shopItem.cost;
        string MString = shopItem.currencyString;
        string promp = string.Format(Localization.instance.Get("IsPayToBuy"), needCost * mCurBuyNum, MString, shopItem.baseShopGoods.name, mCurBuyNum);
        if (Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyMoney >= 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(promp, UIMessageBox.Type.OKCancel, ConfirmItem);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_MAINTAIN_MONEY_NOT_ENOUGH_FOR_SHOP"), null, 1.5f);
        }
    }
    private void ConfirmClickPutOnHandler(GameObject go)
    {
        // A count of 0 is refused with a tip; mCurBuyNum stays 0 until the count field or a button
        // sets it.
        if (mCurBuyNum == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_INVAILID_PUT_ON"), null, 1.5f);
            return;
        }

        // The prompt repeats the reward figures from the labels, using the money or build-power
        // text variant chosen by IsMoneyOrBuildPower.
        uint paybackBoon = Singleton<FamilyManager>.GetInstance().ComputePutOnGetHelpGong(shopItem.baseShopGoods.id, mCurBuyNum);
        if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
        {
            uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetMaitainMoney(shopItem.baseShopGoods.id, mCurBuyNum);
            string promp = string.Format(Localization.instance.Get("FAMILY_PUT_ON_HELP_GONG"), shopItem.baseShopGoods.name, mCurBuyNum, paybackBoon, maintain);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(promp, UIMessageBox.Type.OKCancel, ConfirmItem);
        }
        else
        {
            uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetBuildPower(shopItem.baseShopGoods.id, mCurBuyNum);
            string promp = string.Format(Localization.instance.Get("FAMILY_PUT_ON_HELP_GONG_2"), shopItem.baseShopGoods.name, mCurBuyNum, paybackBoon, maintain);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(promp, UIMessageBox.Type.OKCancel, ConfirmItem);
        }
    }
    /// <summary>
    /// Steps the count up by one, capped at the goods' num: with num 5, count 4 gives 5 and count 5
    /// stays 5. Both the field and mCurBuyNum are set directly, then the current mode's labels are
    /// refreshed.
    /// </summary>
    private void AddNumHandler(GameObject go)
    {
        if (true == isFirstClick)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIRST_CLICK_LONG_PRESS_PROMPT"), null, 1.5f);
            isFirstClick = false;
        }

        uint addResult = mCurBuyNum + 1;
        if (addResult >= shopItem.baseShopGoods.num)
        {
            buyNumInput.value = shopItem.baseShopGoods.num.ToString();
            mCurBuyNum = shopItem.baseShopGoods.num;
        }
        else
        {
            mCurBuyNum++;
            buyNumInput.value = mCurBuyNum.ToString();
        }

        if (mType == FamilypanelType.ExchangeShopPanel)
        {
            costLabel.text = (shopItem.cost * mCurBuyNum).ToString();
            costLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(shopItem));
        }
        else if (mType == FamilypanelType.PutOnTaskPanel)
        {
            if (LabelPutOnGet != null)
            {
                uint paybackBoon = Singleton<FamilyManager>.GetInstance().ComputePutOnGetHelpGong(shopItem.baseShopGoods.id, mCurBuyNum);
                LabelPutOnGet.text = paybackBoon.ToString();
            }

            if (maintainLabel != null)
            {
                if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetMaitainMoney(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
                else
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetBuildPower(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
            }
        }
    }
    private void MinusNumHandler(GameObject go)
    {
        if (true == isFirstClick)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIRST_CLICK_LONG_PRESS_PROMPT"), null, 1.5f);
            isFirstClick = false;
        }

        // Example: count 3 gives 2; count 2 gives a result of 1, takes the first branch and pins
        // the floor at one.
        uint subResult = mCurBuyNum - 1;
        if (subResult <= 1)
        {
            buyNumInput.value = "1";
            mCurBuyNum = 1;
        }
        else
        {
            mCurBuyNum--;
            buyNumInput.value = mCurBuyNum.ToString();
        }

        if (mType == FamilypanelType.ExchangeShopPanel)
        {
            costLabel.text = (shopItem.cost * mCurBuyNum).ToString();
            costLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(shopItem));
        }
        else if (mType == FamilypanelType.PutOnTaskPanel)
        {
            if (LabelPutOnGet != null)
            {
                uint paybackBoon = Singleton<FamilyManager>.GetInstance().ComputePutOnGetHelpGong(shopItem.baseShopGoods.id, mCurBuyNum);
                LabelPutOnGet.text = paybackBoon.ToString();
            }

            if (maintainLabel != null)
            {
                if (Singleton<FamilyManager>.GetInstance().IsMoneyOrBuildPower(this.shopItem.baseShopGoods.id))
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetMaitainMoney(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
                else
                {
                    uint maintain = Singleton<FamilyManager>.GetInstance().ComputePutOnGetBuildPower(shopItem.baseShopGoods.id, mCurBuyNum);
                    maintainLabel.text = maintain.ToString();
                }
            }
        }

    }
    /// <summary>
    /// A press registers onHandleGrowTime with the scheduler at a 0.03 s interval; release clears
    /// the flag and removes the timer. Any long press also clears isFirstClick, so the hint tip no
    /// longer appears.
    /// </summary>
    private void AddNumBtnPressHandle(GameObject go, bool state)
    {
        isFirstClick = false;
        if (state == true)
        {
            if (bStartGrowTimer == false)
            {
                MonoSingleton<Scheduler>.GetInstance().AddTimer(0.03f, true, onHandleGrowTime);
            }
        }
        else
        {
            bStartGrowTimer = false;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleGrowTime);
        }
    }

    /// <summary>
    /// Each tick raises the field by one, up to the goods' num, and removes its own timer once that
    /// maximum is reached. It writes only the field; mCurBuyNum and the labels rely on the field's
    /// change callback, InputChangeHandler, bound in Initialize.
    /// </summary>
    private void onHandleGrowTime()
    {
        bStartGrowTimer = true;

        uint inputMax = shopItem.baseShopGoods.num;
        uint inputResult;

        try
        {
            inputResult = uint.Parse(buyNumInput.value);
        }
        catch (System.FormatException e)
        {
            // Unparsable text counts as already at the maximum, so the tick removes the timer
            // instead of counting up.
            inputResult = inputMax;
        }

        if (inputResult < inputMax)
        {
            inputResult++;
            if (inputResult > inputMax)
                inputResult = inputMax;
            buyNumInput.value = inputResult.ToString();
        }
        else
        {
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleGrowTime);
        }
    }

    private void SubNumBtnPressHandle(GameObject go, bool state)
    {
        isFirstClick = false;
        if (state == true)
        {
            if (bStartLowerTimer == false)
            {
                MonoSingleton<Scheduler>.GetInstance().AddTimer(0.03f, true, onHandleLowerTime);
            }
        }
        else
        {
            bStartLowerTimer = false;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleLowerTime);
        }
    }

    /// <summary>
    /// Mirror of onHandleGrowTime: lowers the field by one down to 1. It removes its timer at 1 or
    /// when the text cannot be parsed, which is read as 1.
    /// </summary>
    private void onHandleLowerTime()
    {
        bStartLowerTimer = true;

        uint inputMax = shopItem.baseShopGoods.num;
        uint inputResult;

        try
        {
            inputResult = uint.Parse(buyNumInput.value);
        }
        catch (System.FormatException e)
        {
            inputResult = 1;
        }

        if (inputResult > 1)
        {
            inputResult--;
            if (inputResult < 1u)
            {
                inputResult = 1u;
            }

            buyNumInput.value = inputResult.ToString();
        }
        else
        {
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleLowerTime);
        }
    }
    /// <summary>
    /// OK callback of the message box: raises ConfirmEvent with mCurBuyNum as it is when OK is
    /// pressed. With no subscriber, nothing happens.
    /// </summary>
    private void ConfirmItem(UIMessageBox mb)
    {
        if (ConfirmEvent != null)
        {
            ConfirmEvent(mCurBuyNum);
        }
    }


    /// <summary>
    /// Cancel raises CancelEvent directly, with no message box in between.
    /// </summary>
    private void CancelClickHandler(GameObject go)
    {
        if (CancelEvent != null)
        {
            CancelEvent();
        }
    }

    /// <summary>
    /// Builds one "name :value" line for each non-zero, non-hidden property, main properties first
    /// and then slave properties, joined by newlines. Returns null when none qualify, which leaves
    /// the property label empty.
    /// </summary>
    private string GetEquipmentPropertyDesc(Equipment equipment)
    {
        string property = null;
        int propCount = equipment.data.MainProp.Length;
        for (int i = 0; i < propCount; ++i)
        {
            if (equipment.data.MainProp[i] != 0)
            {
                BattleEnum.FightProType prop = Equipment.GetProTypeByDataId((uint)equipment.data.MainProp[i]);
                if (!Equipment.IsHideProperty(prop))
                {
                    string propString = Equipment.GetFightProTypeString(prop) + " :";
                    // Main-property values are rounded to one decimal and shown as they are, with
                    // no percentage handling.
                    float value = (float)System.Math.Round(equipment.GetPro(prop), 1);

                    if (property != null)
                    {
                        property += '\n';
                    }
                    property += propString + value;
                }
            }
        }

        propCount = equipment.data.SlaveProp.Length;
        for (int i = 0; i < propCount; ++i)
        {
            if (equipment.data.SlaveProp[i] != 0)
            {
                BattleEnum.FightProType prop = Equipment.GetProTypeByDataId((uint)equipment.data.SlaveProp[i] );
                if (!Equipment.IsHideProperty(prop))
                {
                    string propString = Equipment.GetFightProTypeString(prop) + " :";
                    float value = (float)System.Math.Round(equipment.GetPro(prop), 1);
                    bool isPercentage = Character.IsPrecentage(prop);

                    if (property != null)
                    {
                        property += '\n';
                    }
                    if (isPercentage)
                    {
                        // Percentage slave properties are stored scaled by 100: a value of 1250
                        // shows as 12.5%, after the one-decimal rounding above and a second
                        // rounding to two decimals.
                        property += propString + System.Math.Round(value / 100f , 2) + '%';
                    }
                    else
                    {
                        property += propString + value;
                    }
                }
            }
        }

        return property;
    }
}
