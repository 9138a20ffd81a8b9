/*
 * Guide step that highlights the daily task award confirm button and completes through events
 * rather than the click. After AwardEvent, it either completes at once or, when a level-up control
 * exists and is enabled, disables the guide root and waits for that control's ConfirmEvent. The
 * hasAward flag records which of the two stages is active, and ForceClear uses it to remove the
 * matching handler.
 */
using UnityEngine;

public class NewbieGuideClickDailyTaskAwardConfirmScript : NewbieGuideBaseScript
{
    /// <summary>
    /// False while waiting for AwardEvent and true afterwards; it decides what ForceClear removes.
    /// </summary>
    private bool hasAward;

    public NewbieGuideClickDailyTaskAwardConfirmScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideAwardConfirmButton = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().dailyTaskControl.GetNewbieGuideAwardConfirmButton();
        if (null != newbieGuideAwardConfirmButton)
        {
            Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().dailyTaskControl.AwardEvent += new UIDailyTaskControl.DailyTaskDelegate(this.AwardCompleteHandler);
            base.SetClickRegion(newbieGuideAwardConfirmButton);
            base.AddHighLightGameObject(newbieGuideAwardConfirmButton, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickDailyTaskAwardConfirmScript初始化失败，找不到确定按钮");
        }
    }

    protected override void ForceClear()
    {
        // In the award stage only the award handler is removed. In the later stage the level-up
        // handler is removed and the guide root is enabled again.
        if (!this.hasAward)
        {
            Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().dailyTaskControl.AwardEvent -= new UIDailyTaskControl.DailyTaskDelegate(this.AwardCompleteHandler);
        }
        else
        {
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().levelUpControl.ConfirmEvent -= new UILevelUpControl.LevelUpEvent(this.LevelUpCompleteHandler);
            Assets.Scripts.Common.MonoSingleton<UINewbieGuideManager>.GetInstance().SetRootEnable(true);
        }
    }

    private void AwardCompleteHandler()
    {
        // ForceClear runs while hasAward is still false, so it removes the award handler. Setting
        // the flag afterwards switches ForceClear to the level-up stage.
        this.ForceClear();
        this.hasAward = true;
        // Both conditions are needed: the level-up control must exist and be enabled. If either is
        // false, completion is dispatched immediately.
        if (Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().hasLevelUpControl && Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().levelUpControl.controlEnabled)
        {
            // The guide root stays disabled while waiting for the level-up confirm, and ForceClear
            // enables it again.
            Assets.Scripts.Common.MonoSingleton<UINewbieGuideManager>.GetInstance().SetRootEnable(false);
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().levelUpControl.ConfirmEvent += new UILevelUpControl.LevelUpEvent(this.LevelUpCompleteHandler);
        }
        else
        {
            base.DispatchCompleteEvent();
        }
    }

    /// <summary>
    /// Runs in the hasAward stage, so ForceClear removes this handler and re-enables the root
    /// before completion is dispatched.
    /// </summary>
    private void LevelUpCompleteHandler()
    {
        this.ForceClear();
        base.DispatchCompleteEvent();
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        return false;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
