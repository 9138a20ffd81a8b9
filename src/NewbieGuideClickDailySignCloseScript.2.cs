/*
 * Guide step that highlights the sign-in panel's close object and sets it as the click region. A
 * null lookup reports an error and leaves the step uninitialized.
 */
using UnityEngine;

public class NewbieGuideClickDailySignCloseScript : NewbieGuideBaseScript
{
    public NewbieGuideClickDailySignCloseScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideCloseGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().activitySignInPanel.GetNewbieGuideCloseGameObject();
        if (null != newbieGuideCloseGameObject)
        {
            base.SetClickRegion(newbieGuideCloseGameObject);
            base.AddHighLightGameObject(newbieGuideCloseGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickDailySignCloseScript初始化失败，找不到关闭按钮");
        }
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
