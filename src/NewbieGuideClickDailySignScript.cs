/*
 * Guide step that highlights the sign-in panel's sign object and completes when the panel raises
 * CompleteEvent, not when the object is clicked. The handler calls ForceClear to unsubscribe
 * before dispatching completion.
 */
using UnityEngine;

public class NewbieGuideClickDailySignScript : NewbieGuideBaseScript
{
    public NewbieGuideClickDailySignScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideSignGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().activitySignInPanel.GetNewbieGuideSignGameObject();
        if (null != newbieGuideSignGameObject)
        {
            // The subscription happens only when the object exists, so a failed lookup never
            // subscribes.
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().activitySignInPanel.CompleteEvent += new UIActivitySignInPanel.ActivitySignDelegate(this.SignCompleteHandler);
            base.SetClickRegion(newbieGuideSignGameObject);
            base.AddHighLightGameObject(newbieGuideSignGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickDailySignScript初始化失败，找不到签到按钮");
        }
    }

    /// <summary>
    /// Unsubscribing first means a second CompleteEvent cannot dispatch completion again.
    /// </summary>
    private void SignCompleteHandler()
    {
        this.ForceClear();
        base.DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().activitySignInPanel.CompleteEvent -= new UIActivitySignInPanel.ActivitySignDelegate(this.SignCompleteHandler);
    }

    /// <summary>
    /// Returns false because completion comes only from SignCompleteHandler.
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
