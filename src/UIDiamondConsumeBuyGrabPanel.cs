using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// Asks whether to buy more summon beast fragment raids with diamonds: it shows the price, the
/// raids gained and the purchases made of today's VIP allowance; confirming spends the diamonds
/// (DiamondConsumeMgr, DCT_BUY_ROB_TIMES) and adds the raids.
/// </summary>
public class UIDiamondConsumeBuyGrabPanel : UIBaseControl
{
    public UILabel contentLabel;
    public UIEventListener confirmBtn;
    public UIEventListener cancelBtn;

    private uint mTimesGet;

    protected override void OnInitialize()
    {
        if (confirmBtn != null)
        {
            confirmBtn.onClick = OnConfirm;
        }
        if (cancelBtn != null)
        {
            cancelBtn.onClick = delegate { controlEnabled = false; };
        }
    }

    /// <summary>Shows the offer: cost diamonds for timesGet raids, bought buyTimes of maxBuyTimes today.</summary>
    public void RefereshDiamondConsume(uint cost, uint buyTimes, uint timesGet, uint maxBuyTimes)
    {
        mTimesGet = timesGet;
        if (contentLabel != null)
        {
            contentLabel.text = Localization.instance.Get("SummonBeastBuyGrabTimes", cost, timesGet, buyTimes, maxBuyTimes);
        }
    }

    private void OnConfirm(GameObject go)
    {
        controlEnabled = false;
        uint timesGet = mTimesGet;
        Singleton<DiamondConsumeMgr>.GetInstance().Consume(DiamondConsumeType.DCT_BUY_ROB_TIMES, delegate
        {
            SummonBeastManager manager = MonoSingleton<SummonBeastManager>.GetInstance();
            manager.buyGrabTimes += 1;
            manager.curGrabTimes += (int)timesGet;
        });
    }
}
