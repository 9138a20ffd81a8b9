/*
 * Top bar for the family map that shows the player's money, diamonds and family contribution, each
 * in a UIHallTopBarItem. Awake sets each present item's type and starting value, attaches its
 * add-button handler and asks the server for the current diamond count. It also subscribes to
 * change events on LeaderCharacterManager and FamilyShopManager, and OnDestroy detaches them from
 * whichever managers still exist. The add buttons open the coin purchase, the diamond store, or a
 * message explaining how to get contribution. While FamilyMapState is the top state they disable
 * the joystick, which is re-enabled from the purchase callback, the store-hidden callback or the
 * message box's OK.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// 帮派地图的顶栏
/// </summary>
public class UIFamilyMapTopBar:MonoBehaviour
{
    /// <summary>
    /// 钱币显示 item
    /// </summary>
    public UIHallTopBarItem money;
    /// <summary>
    /// 钻石显示 item
    /// </summary>
    public UIHallTopBarItem diamond;
    /// <summary>
    /// 帮派贡献显示 item
    /// </summary>
    public UIHallTopBarItem familyContribute;
    void Awake()
    {
        if (money != null)
        {
            money.type = HallTopBarItemType.Consumable_Money;
            money.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney);
            UIEventListener.Get(money.addButton).onClick = MoneyClickHandler;
        }

        if (diamond != null)
        {
            diamond.type = HallTopBarItemType.Consumable_Diamond;
            diamond.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
            UIEventListener.Get(diamond.addButton).onClick = DiamondClickHandler;

            // 主动请求钻石
            RequestGetDiamond();
        }

        if (familyContribute != null)
        {
            familyContribute.type = HallTopBarItemType.Consumable_FamilyContribute;
            // Contribution is read from FamilyShopManager.mHelpGongNum and cast to int for
            // display.
            familyContribute.SetValue((int)Singleton<FamilyShopManager>.GetInstance().mHelpGongNum);
            UIEventListener.Get(familyContribute.addButton).onClick = FamilyContributeClickHandler;
        }
        
        // Paired with the removals in OnDestroy. These run even when the matching item is null,
        // because each handler checks its item itself.
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent += MoneyChangeHanler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent += DiamondChangeHandler;
        Singleton<FamilyShopManager>.GetInstance().FamilyHelpGongChangeHandler += HelpGongChangeHanler;
    }

    /// <summary>
    /// The event carries no value, so each handler rereads the amount from its manager and sets the
    /// type again, as Awake does.
    /// </summary>
    private void MoneyChangeHanler()
    {
        if (money != null)
        {
            money.type = HallTopBarItemType.Consumable_Money;
            money.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney);
        }
    }

    private void DiamondChangeHandler()
    {
        if (diamond != null)
        {
            diamond.type = HallTopBarItemType.Consumable_Diamond;
            diamond.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
        }
    }

    private void HelpGongChangeHanler()
    {
        if (familyContribute != null)
        {
            familyContribute.type = HallTopBarItemType.Consumable_FamilyContribute;
            familyContribute.SetValue((int)Singleton<FamilyShopManager>.GetInstance().mHelpGongNum);
        }
    }

    /// <summary>
    /// Takes a transparent screen lock that ResponseGetDiamond releases at its end, whatever the
    /// result.
    /// </summary>
    void RequestGetDiamond()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.
            LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "GetDiamondTip", false);

        var req = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CMD_GET_DIAMOND_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref req, ResponseGetDiamond, false);
    }

    private void ResponseGetDiamond(CSMsgResult result, PkgCS.CSPKG msg)
    {
        // Only a successful result carrying CMD_GET_DIAMOND_RES is processed; a failed result, a
        // null message or a different command id is logged as a network error.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CMD_GET_DIAMOND_RES)
        {
            var res = msg.stBody.stCSGetDiamondRes;
            if (res != null)
            {
                ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));

                // Only iResult 0 updates the stored diamond count; any other code is logged and
                // leaves mDiamond unchanged.
                if (res.iResult == 0)
                {
                    ssLogger.Log("ResponseGetDiamond");
                    MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = res.iDiamond;
                }
                else
                {
                    ssLogger.Log("拉去钻石失败");
                }
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }

        // Runs on both the success and error paths, releasing the lock taken in RequestGetDiamond.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }

    public void MoneyClickHandler(GameObject go=null)
    {
        // When CanBuyCoin is false the click does nothing.
        if (Singleton<DiamondConsumeMgr>.GetInstance().CanBuyCoin)
        {
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(false);
            }

            // The Consume callback turns the joystick back on when the purchase flow reports back.
            Singleton<DiamondConsumeMgr>.GetInstance().Consume(PkgCS.DiamondConsumeType.CT_BUY_COINS, 
                (PkgCS.DiamondConsumeType type, ulong[] ulongs) =>
                {
                    MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(true);
                });
        }
    }

    public void DiamondClickHandler(GameObject go = null)
    {
        // Nothing happens unless the month-card activity is unlocked on the server. If diamond
        // charging is disabled, a NotOpen tip is shown instead of the store.
        if (MonoSingleton<Boot>.GetInstance().IsServerUnlock(PkgCS.ActivityBattleID.ACT_MONTH_CARD, true))
        {
            if (UIPayShopNotificationConst.isEnableChargeDiamond)
            {
                    if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
                    {
                        MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(false);
                    }

                    Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(null, false, OnShowBuyDiamondSrcUIHandler);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"));
            }
        }
    }

    /// <summary>
    /// Store visibility callback: when the store is hidden, the joystick is re-enabled, but only
    /// while FamilyMapState is the top state.
    /// </summary>
    private void OnShowBuyDiamondSrcUIHandler(bool show)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            if (!show)
            {
                MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(true);
            }
        }
    }

    private void FamilyContributeClickHandler(GameObject go)
    {
        string message = Localization.instance.Get("FAMILY_CONTRIBUTE_GET_WAY");
        // okContribute is the OK callback that turns the joystick back on after the joystick is
        // disabled below.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(message,okContribute);

                if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
                {
                    MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(false);
                }
    }

    private void okContribute(UIMessageBox mb)
    {
                if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
                {
                    MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(true);
                }
    }

    /// <summary>
    /// Unsubscribes only from managers that still exist at teardown, one check per manager.
    /// </summary>
    void OnDestroy()
    {
        if (MonoSingleton<LeaderCharacterManager>.HasInstance())
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent -= MoneyChangeHanler;
            MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent -= DiamondChangeHandler;
        }
        if (Singleton<FamilyShopManager>.HasInstance())
        {
            Singleton<FamilyShopManager>.GetInstance().FamilyHelpGongChangeHandler -= HelpGongChangeHanler;
        }
    }
}
