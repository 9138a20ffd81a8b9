/*
 * Guide step that highlights the awake success control's confirm button. It completes when the
 * awake control raises AwakeFinish, not when the button is clicked. The subscription is made in
 * Initialize and removed in ForceClear, and AwakeFinish calls ForceClear before dispatching
 * completion.
 */
using UnityEngine;

public class NewbieGuideClickAwakeConfirmScript : NewbieGuideBaseScript
{
    public NewbieGuideClickAwakeConfirmScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideConfirmGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().ActorAwakeSuccessControl.GetNewbieGuideConfirmGameObject();
        if (null != newbieGuideConfirmGameObject)
        {
            // The subscription happens only when the button exists, so a failed lookup leaves
            // nothing to unsubscribe.
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().actorAwakeControl.AwakeFinish += new UIActorAwakeControl.AwakeDelegate(this.AwakeFinish);
            base.SetClickRegion(newbieGuideConfirmGameObject);
            base.AddHighLightGameObject(newbieGuideConfirmGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickAwakeConfirmScript初始化失败，找不到确定按钮");
        }
    }

    /// <summary>
    /// Unsubscribes before dispatching, so repeated AwakeFinish events do not dispatch completion
    /// again.
    /// </summary>
    private void AwakeFinish()
    {
        this.ForceClear();
        base.DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().actorAwakeControl.AwakeFinish -= new UIActorAwakeControl.AwakeDelegate(this.AwakeFinish);
    }

    /// <summary>
    /// Returns false because completion comes only from the AwakeFinish handler, never from the
    /// click itself.
    /// </summary>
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
