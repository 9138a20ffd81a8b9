/*
 * Guide step that highlights the arena control's deploy object and makes it the click region. A
 * null lookup reports an error and leaves the step uninitialized.
 */
using UnityEngine;

public class NewbieGuideClickArenaDeployScript : NewbieGuideBaseScript
{
    public NewbieGuideClickArenaDeployScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideDeployGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().arenaControl.GetNewbieGuideDeployGameObject();
        if (null != newbieGuideDeployGameObject)
        {
            base.SetClickRegion(newbieGuideDeployGameObject);
            base.AddHighLightGameObject(newbieGuideDeployGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickArenaDeployScript初始化失败，找不到阵型按钮");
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
