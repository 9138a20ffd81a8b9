/*
 * Shows the sell panel for one backpack item and sends the sale. Refresh loads the item and its
 * owned count from BackpackManager, the +, - and max buttons then move the amount to sell, and
 * RefreshSellItem redraws the amount and the price. Confirm opens an OK/Cancel box with
 * ConfirmSellHandle as its callback, which sends a one-entry sell request to TradeShopManager. Its
 * SellCompleteEvent and SellErrorEvent are handled only while the control is enabled, and both
 * send the backpack tab back to its previous view. The backpack tab is looked up once at
 * initialization from the register that matches the current top state.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIBackPackSellItemControl : UIBaseControl
{
    // 物品详情子窗体，主要显示内容如下
    public UILabel itemDetailLabel;     // 物品的详细描述
    public UILabel itemDetailCount;     // 物品现有的数量
    public UILabel itemUseCount;        // 出售物品的数量
    public UITexture itemIconTex;       // 物品显示的图标
    public GameObject addNumBtn;        // 出售物品增加的按钮
    public GameObject subNumBtn;        // 出售物品减少的按钮
    public GameObject confirmBtn;       // 确认出售的按钮
    public GameObject cancelBtn;        // 取消出售的按钮
    public GameObject maxBtn;           // 最大数量的按钮

    private BaseItem mBaseItem;         // 要出售的物品
    private uint mTotalCnt;             // 物品总数
    /// <summary>
    /// Stays between 1 and mTotalCnt while the total is above zero, and is 0 when the total is 0;
    /// none of the buttons can move it outside that range.
    /// </summary>
    private uint mOwnCnt;               // 当前要出售的物品数量

    public UIBaseGoodsBorder baseGoodsBorder;       // 主窗体传来的边框
    private UIBackPackTabControl backPackTabControl;

    protected override void OnInitialize()
    {
        // With longPressLoop set, holding a button delivers onLongPress callbacks to the
        // long-press handlers, and each one whose state is true adds or removes one item.
        UIEventListener.Get(addNumBtn).longPressLoop = true;
        UIEventListener.Get(addNumBtn).onClick = AddNumHandle;
        UIEventListener.Get(addNumBtn).onLongPress = AddNumLongHandle;
        
        UIEventListener.Get(subNumBtn).longPressLoop = true;
        UIEventListener.Get(subNumBtn).onClick = SubNumHandle;
        UIEventListener.Get(subNumBtn).onLongPress = SubNumLongHandle;
        UIEventListener.Get(confirmBtn).onClick = ConfirmHandle;
        UIEventListener.Get(cancelBtn).onClick = CancleHandle;
        UIEventListener.Get(maxBtn).onClick = MaxBtnHandle;
        // If the top state is neither HallState nor FamilyMapState, backPackTabControl stays null,
        // and cancel and sell completion then skip all tab navigation.
        SetBackPack();
    }

    private void SetBackPack() {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            backPackTabControl = Singleton<UIHallManagerRegister>.GetInstance().backPackTabControl;
        }
        else
        {
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
            {
                backPackTabControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackTabControl; 
            }
        }
    }
    protected override void OnControlEnable()
    {
        // Subscribed on enable and removed on disable and on dispose, so sale results reach this
        // panel only while it is shown.
        Singleton<TradeShopManager>.GetInstance().SellCompleteEvent += SellComplete;
        Singleton<TradeShopManager>.GetInstance().SellErrorEvent += SellErrorEvent;
    }

    protected override void OnControlDisable()
    {
        Singleton<TradeShopManager>.GetInstance().SellCompleteEvent -= SellComplete;
        Singleton<TradeShopManager>.GetInstance().SellErrorEvent -= SellErrorEvent;
    }

    protected override void OnDispose()
    {
        Singleton<TradeShopManager>.GetInstance().SellCompleteEvent -= SellComplete;
        Singleton<TradeShopManager>.GetInstance().SellErrorEvent -= SellErrorEvent;
    }

    /* long press hold */
    void AddNumLongHandle(GameObject go, bool state)
    {
        if (state)
        {
            AddNumHandle(go);
        }
    }

    /* long press hold */
    void SubNumLongHandle(GameObject go, bool state)
    {
        if (state)
        {
            SubNumHandle(go);
        }
    }

    // 增加操作（+）
    void AddNumHandle(GameObject go)
    {
        // The count stops at the owned total. For example, with 5 owned and 5 chosen, a further +
        // does nothing.
        if (mOwnCnt < mTotalCnt)
        {
            mOwnCnt++;
            RefreshSellItem();
        }
    }

    // 减少操作（-）
    void SubNumHandle(GameObject go)
    {
        // The floor is 1, so once an item is chosen the sale amount cannot fall to zero through
        // this button.
        if (mOwnCnt > 1)
        {
            mOwnCnt--;
            RefreshSellItem();
        }
    }

    // 确认出售
    void ConfirmHandle(GameObject go)
    {
        // The prompt text is built from the chosen amount and the item name.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("SellItemConfirm", mOwnCnt,  mBaseItem.name), UIMessageBox.Type.OKCancel, ConfirmSellHandle);
    }

    // 取消出售
    void CancleHandle(GameObject go)
    {
        if (backPackTabControl != null)
        {
            backPackTabControl.BackToLastView();
        }
    }

    // 出售最大数量
    void MaxBtnHandle(GameObject go)
    {
        // This can be 0 when none of the item is owned.
        mOwnCnt = mTotalCnt;
        RefreshSellItem();
    }

    void SellComplete()
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SellItem"), null, 1.5f, false);
        // Reuses the cancel path to return to the previous view; the unused button argument is
        // passed as null.
        CancleHandle(null);
        if (backPackTabControl != null)
        {
            backPackTabControl.mGoodsInfo.gameObject.SetActive(false);
        }
    }

    void SellErrorEvent(int errCode)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CommErrCode_" + errCode));
        // Unlike a completed sale, an error returns to the previous view but leaves the goods info
        // panel shown.
        CancleHandle(null);
    }

    // 确认出售操作
    void ConfirmSellHandle(UIMessageBox mb)
    {
        ListView<BaseItem> logBackItems = new ListView<BaseItem>();
        // The request holds a single BaseItem built from the item id and the chosen amount, not
        // the backpack's own item object.
        logBackItems.Add(new BaseItem(mBaseItem.id, mOwnCnt));
        Singleton<TradeShopManager>.GetInstance().RequestSellBaseItem(logBackItems);
    }

    public void Refresh(BaseItem item)
    {
        if (item == null)
            return;
        this.mBaseItem = item;
        itemIconTex.mainTexture = item.GetIconTextrue();
        // The total comes from the backpack's current count for this id, not from the passed item.
        mTotalCnt = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id);
        // 显示总数小于1,则数量显示为0
        mOwnCnt = mTotalCnt > 0 ? 1u : 0;

        itemDetailCount.text = mTotalCnt.ToString();
        RefreshSellItem();
        UIBaseButton button = confirmBtn.GetComponent<UIBaseButton>();
        if (button != null)
        {
            // The confirm button is disabled when nothing can be sold, and it is set only here, on
            // each refresh.
            button.SetEnable(mOwnCnt != 0, true);
        }
        baseGoodsBorder.Formart(item.isPieced, item.GetQuality());
    }

    /* 正常刷新主界面的物品显示 */
    void RefreshSellItem()
    {
        itemUseCount.text = mOwnCnt + "/" + mTotalCnt;
        // Shows the total sale price, which is the amount times iSalePrice; for example, 3 items
        // at 20 each shows "60". The label is blank when the item or its data is missing.
        itemDetailLabel.text = mBaseItem == null || mBaseItem.data == null ? string.Empty : (mOwnCnt * mBaseItem.data.iSalePrice).ToString();
    }
}
