/*
 * Guide step on the world boss deploy screen. It targets the mediator's confirm button and ends
 * when the mediator raises ConfirmEvent, not by the base class's automatic completion. The handler
 * subscribed in Initialize unsubscribes itself through ForceClear before it dispatches completion.
 */
using UnityEngine;
using Assets.Scripts.Common;
using WorldBoss;

public class NewbieGuideClickWorldBossDeployConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // GetNewbieGuideConfirmButton is reached through a cast of worldBossDeployMediator to
        // UIBaseReplaceActorMediator.
        GameObject confirmGameObject = ((UIBaseReplaceActorMediator)MonoSingleton<UIHallManager>.GetInstance().worldBossDeployMediator).GetNewbieGuideConfirmButton();

        if (null != confirmGameObject)
        {
            // The mediator is flagged for guide mode and its ConfirmEvent is hooked before the
            // click region is set, so the confirm click finishes this step.
            MonoSingleton<UIHallManager>.GetInstance().worldBossDeployMediator.isNewbieGuide = true;
            MonoSingleton<UIHallManager>.GetInstance().worldBossDeployMediator.ConfirmEvent += SyncCompleteHandler;
            SetClickRegion(confirmGameObject);
            AddHighLightGameObject(confirmGameObject, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickWorldBossDeployConfirmScript初始化失败，找不到开始按钮");
        }
    }

    /// <summary>
    /// Declared with new, so it hides the base member of the same name. It clears
    /// WorldBossManager.showOthersFlag, unhooks ConfirmEvent, and then dispatches the complete
    /// event.
    /// </summary>
    new void SyncCompleteHandler()
    {
       MonoSingleton<WorldBossManager>.GetInstance().showOthersFlag = false;
        //强制同步结束引导                
        ForceClear();
        DispatchCompleteEvent();
    }

    void ForceClear()
    {
        MonoSingleton<UIHallManager>.GetInstance().worldBossDeployMediator.ConfirmEvent -= SyncCompleteHandler;
    }

    /// <summary>
    /// Returning false leaves completion to SyncCompleteHandler.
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
