/*
 * Exchange dialog that wraps a common exchange control. It computes how many exchanges the
 * backpack count of a fixed item ID allows under a configured ratio, then sends the chosen amount
 * to the manager. The screen stays locked until the manager reports success or an error; both
 * results unlock it, show a tip and recompute the limit from the updated count. Manager events are
 * attached in Awake and detached in OnDestroy.
 */
using Assets.Scripts.Common;
using UnityEngine;



public class UIJuexingItemExchangePanel : MonoBehaviour
{
    public delegate void VoidDelegate();

    private JuexingManager _logicManager;
    public UICommonExchangePanel commonExchangePanel;
    public UILabel ownNumLabel;
    public UIJuexingItemExchangePanel.VoidDelegate onClosePanel;
    private void Awake()
    {
        if (commonExchangePanel != null)
        {
            commonExchangePanel.OnCancelBtnClick = new UICommonExchangePanel.VoidDelegate(CancelExchange);
            commonExchangePanel.OnConfirmBtnClick = new UICommonExchangePanel.VoidDelegate(ConfirmExchange);
            commonExchangePanel.OnNumChange = new UICommonExchangePanel.VoidDelegate(NumChangeEvent);
        }
        // Subscribes to the singleton manager's events, so OnDestroy must remove the same
        // handlers.
        this._logicManager = Assets.Scripts.Common.MonoSingleton<JuexingManager>.GetInstance();
        this._logicManager.onExchangeErrorEvent += new JuexingManager.IntDelegate(OnExchangeError);
        this._logicManager.onExchangeSuccessEvent += new JuexingManager.VoidDelegate(OnExchangeSuccess);
    }

    private void OnDestroy()
    {
        this._logicManager.onExchangeErrorEvent -= new JuexingManager.IntDelegate(OnExchangeError);
        this._logicManager.onExchangeSuccessEvent -= new JuexingManager.VoidDelegate(OnExchangeSuccess);
    }

    public void RefreshAndShowPanel()
    {
        if (commonExchangePanel != null)
        {
            int maxExchangeNum = 0;
            uint ownedItemID = 100u;
            uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(ownedItemID);
            uint mainConfUintVal = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_PIECE_2_ITEM_EXCHANGE_RATIO);
            // A ratio of zero leaves the limit at 0 and avoids dividing by zero; with 25 owned at
            // a ratio of 10 the limit is 2 and the remainder is dropped.
            if (mainConfUintVal > 0u)
            {
                maxExchangeNum = (int)baseItemNum / (int)mainConfUintVal;
            }
            // The control's range runs from 0 to the computed limit; the other two arguments are
            // passed as 0 and 1.
            commonExchangePanel.RefreshControl(0, maxExchangeNum, 0, 1);
            ownNumLabel.text = baseItemNum.ToString();
        }
    }

    public void Refresh()
    {
    }

    private void CancelExchange()
    {
        // Hides the dialog before notifying onClosePanel.
        base.gameObject.SetActive(false);
        if (this.onClosePanel != null)
        {
            this.onClosePanel();
        }
    }

    private void ConfirmExchange()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "JuexingOnExchange", false);
        // The chosen amount is sent as a ushort; the lock set above stays until one of the two
        // event handlers removes it.
        this._logicManager.RequestDoItemExchange((ushort)commonExchangePanel.currentNum);
    }

    private void NumChangeEvent()
    {
    }

    private void OnExchangeSuccess()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("JuexingExchangeSuccess"), null, 1.5f, false);
        // Recomputes the limit and own-count label after the exchange.
        this.RefreshAndShowPanel();
    }

    private void OnExchangeError(int code)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("JuexingExchangeError", new object[]
        {
            code
        }), null, 1.5f, false);
        // Unlocks and refreshes just as success does, with the error code passed into the
        // localized message.
        this.RefreshAndShowPanel();
    }
}
