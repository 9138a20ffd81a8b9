/*
 * Guide step that highlights the arena deploy mediator's close button and sets it as the click
 * region, reporting an error when no button is found.
 */
using UnityEngine;

public class NewbieGuideClickArenaDeployCloseScript : NewbieGuideBaseScript
{
    public NewbieGuideClickArenaDeployCloseScript()
    {
    }

    protected override void Initialize()
    {
        // This is a direct cast, so a mediator of another type throws InvalidCastException before
        // the null check is reached.
        GameObject newbieGuideCloseButton = ((UIBaseReplaceActorMediator) Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().arenaDeployMediator).GetNewbieGuideCloseButton();
        if (null != newbieGuideCloseButton)
        {
            base.SetClickRegion(newbieGuideCloseButton);
            base.AddHighLightGameObject(newbieGuideCloseButton, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickArenaDeployCloseScript初始化失败，找不到关闭按钮");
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
