/*
 * Guides a tap on the confirm button of the leader detail control, but the step ends when
 * LeaderUpgradeSuccessControl raises AdvanceCompleteEvent, not on the tap. The tap lifts the
 * screen lock. ForceClear, run from AdvanceCompleteHandler, puts the lock back and unsubscribes
 * before DispatchCompleteEvent.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLeaderAdvanceConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().leaderDetailControl.GetNewbieGuideConfirmGameObject();

        if (null != go)
        {
            // Subscribed only when the button exists, and ForceClear is the matching unsubscribe.
            MonoSingleton<UIHallManager>.GetInstance().LeaderUpgradeSuccessControl.AdvanceCompleteEvent += AdvanceCompleteHandler;
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickLeaderAdvanceConfirmScript初始化失败,找不到确定按钮");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        base.ClickHandler(go);
        RemoveSceenLock();
    }

    private void AdvanceCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        AddScreenLock();
        MonoSingleton<UIHallManager>.GetInstance().LeaderUpgradeSuccessControl.AdvanceCompleteEvent -= AdvanceCompleteHandler;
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
