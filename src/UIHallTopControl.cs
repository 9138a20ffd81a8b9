using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The hall's top bar: the leader's money and diamonds, kept up to date while it is shown.
/// </summary>
public class UIHallTopControl : UIBaseControl
{
    public UIHallTopBarItem money;
    public UIHallTopBarItem diamond;

    protected override void OnPreInitialize()
    {
        if (money != null)
        {
            money.type = HallTopBarItemType.Consumable_Money;
        }
        if (diamond != null)
        {
            diamond.type = HallTopBarItemType.Consumable_Diamond;
            UIEventListener.Get(diamond.addButton).onClick = DiamondClickHandler;
        }
        if (money != null)
        {
            UIEventListener.Get(money.addButton).onClick = MoneyClickHandler;
        }
    }

    /// <summary>"+" by the gold: the top-up panel's gold offers, bought with diamonds.</summary>
    private void MoneyClickHandler(GameObject go)
    {
        Singleton<UIHallManagerRegister>.GetInstance().payChargeControl.Show(UIPayShopNotificationConst.Type.Money);
    }

    /// <summary>"+" by the diamonds: the diamond store.</summary>
    private void DiamondClickHandler(GameObject go)
    {
        Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(this);
    }

    protected override void OnControlEnable()
    {
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent += Refresh;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent += Refresh;
        Refresh();
    }

    protected override void OnControlDisable()
    {
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent -= Refresh;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent -= Refresh;
    }

    public override void Refresh()
    {
        if (money != null)
        {
            money.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney);
        }
        if (diamond != null)
        {
            diamond.SetValue(MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
        }
    }
}
