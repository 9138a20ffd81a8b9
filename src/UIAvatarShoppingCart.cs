/*
 * Drives the avatar shop's shopping cart popup. Refresh rebuilds the pooled row list for the given
 * items and sets the displayed diamond total to zero, and the buy button then runs a two-step
 * purchase. ConfirmBuyAvatar reads the total from needPayDiamondLabel and either shows a tip for
 * an empty cart or opens an OK/Cancel box. OK leads to ConfirmDiamondConsumeHandler, which checks
 * the leader's diamonds before handing mShopCartList to the stored shop panel. Closing copies each
 * cart entry's cached end time back into avatarEndTime.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIAvatarShoppingCart : UIBaseControl
{
    /// <summary>
    /// 关闭购物车按键
    /// </summary>
    public UIEventListener closeBtn;
    /// <summary>
    /// Item 列表存放的Transform
    /// </summary>
    public Transform mList;
    /// <summary>
    /// 所需支付的钻石标签
    /// </summary>
    public UILabel needPayDiamondLabel;

    /// <summary>
    /// Pool id of the row prefab, registered once in OnPreInitialize and used by every Refresh.
    /// </summary>
    private int mAvatarShopCartItemID;
    public ListView<AvatarItemData> mShopCartList;
    /// <summary>
    /// Set by Refresh and called by ConfirmDiamondConsumeHandler, so Refresh must run before a
    /// purchase can be confirmed.
    /// </summary>
    private UIAvatarShopPanel mAvatarShopPanel;
    private string mAvatarShopCartItemPath = "UIPrefabs/Avatar/UIAvatarShopCartBuyItem";

    public UIEventListener BuyAvatarEvent;
    public uint m_confirmPrice;

    protected override void OnPreInitialize()
    {
        closeBtn.onClick = CloseShoppingCart;
        BuyAvatarEvent.onClick = ConfirmBuyAvatar;
        mAvatarShopCartItemID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mAvatarShopCartItemPath, 1u);
        mShopCartList = new ListView<AvatarItemData>();
    }

    /// <summary>
    /// 刷新购物车页面
    /// </summary>
    /// <param name="list"></param>
    /// <param name="character"></param>
    /// <param name="shopPanel"></param>
    public void Refresh(ListView<AvatarItemData> list, Character character, UIAvatarShopPanel shopPanel)
    {
        mShopCartList.Clear();

        // Item列表，价格置空
        needPayDiamondLabel.text = "0";
        // 购买价格
        m_confirmPrice = 0;
        // 清除子物体
        mAvatarShopPanel = shopPanel;
        // Each FreePrefab call must take child 0 out of mList, or childCount never drops and this
        // loop does not end.
        while (mList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(mList.GetChild(0).gameObject);
        }

        // Item动态填充
        for (int i = 0; i < list.Count; i++)
        {
            // Each row receives its item, the character and this cart as its owner.
            var item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mAvatarShopCartItemID, mList, true).GetComponent<UIAvatarShopCartBuyItem>();
            item.Refresh(list[i], character, this);
        }

        // Layout runs once, after all rows have been spawned.
        mList.GetComponent<UIGridExtended>().Reposition();
    }

    public void CloseShoppingUI()
    {
        this.CloseShoppingCart(null);
    }

    private void CloseShoppingCart(GameObject go)
    {
        controlEnabled = false;
        for (int i = 0; i < mShopCartList.Count; i++)
        {
            // Copies mCacheEndTime back, undoing any end time change made on the entry while it
            // was in the cart.
            mShopCartList[i].avatarEndTime = mShopCartList[i].mCacheEndTime;
        }
    }

    /// <summary>
    /// 确认炫装购买
    /// </summary>
    /// <param name="go"></param>
    private void ConfirmBuyAvatar(GameObject go)
    {

        //判断目前还有炫装没有，之后查看是否钻石充足，进行购买。
        m_confirmPrice = uint.Parse(this.needPayDiamondLabel.text);

        // The price was parsed from the label text, which Refresh sets to "0"; uint.Parse throws
        // if the label holds anything but an unsigned integer.
        if (this.mShopCartList == null || this.mShopCartList.Count == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
             Localization.instance.Get("NO_AVATAR_SELECTED"));
            return;
        }
        else
        {
            // The parsed price is inserted into the confirmation text. OK calls
            // ConfirmDiamondConsumeHandler, and Cancel does nothing here.
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(
           Localization.instance.Get("ConfirmDiamondConsume", m_confirmPrice),
           UIMessageBox.Type.OKCancel,
           new UIMessageBox.ConfirmDelegate(ConfirmDiamondConsumeHandler),
           null,
           null,
           Localization.instance.Get("MESSAGE_BOX_CONFIRM"),
           Localization.instance.Get("MESSAGE_BOX_CANCEL"));
        }
    }

    /// <summary>
    /// 确认花费钻石购买的回调
    /// </summary>
    /// <param name="mb"></param>
    private void ConfirmDiamondConsumeHandler(UIMessageBox mb)
    {
        // The label and the cart are read again when OK is pressed, so the checks use the state at
        // that moment rather than when the box opened.
        uint needFlag = uint.Parse(this.needPayDiamondLabel.text);

        if (this.mShopCartList == null || this.mShopCartList.Count == 0 )
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
            Localization.instance.Get("NO_AVATAR_SELECTED"));
        }
        else if (needFlag > MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FastFlagShortage"));
        }
        else
        {
            // The cart closes before the list is handed to the shop panel.
            controlEnabled = false;
            mAvatarShopPanel.NewConfirmBuyHandler(this.mShopCartList);
        }
    }
}
