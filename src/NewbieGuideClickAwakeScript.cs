/*
 * Guide step that highlights the awake control's confirm object and sets it as the click region. A
 * null lookup reports an error and leaves the step uninitialized.
 */
using UnityEngine;

public class NewbieGuideClickAwakeScript : NewbieGuideBaseScript
{
    public NewbieGuideClickAwakeScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideConfirmGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().actorAwakeControl.GetNewbieGuideConfirmGameObject();
        if (null != newbieGuideConfirmGameObject)
        {
            base.SetClickRegion(newbieGuideConfirmGameObject);
            base.AddHighLightGameObject(newbieGuideConfirmGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickAwakeScript初始化失败，找不到确定按钮");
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
