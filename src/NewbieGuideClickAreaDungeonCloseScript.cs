/*
 * Guide step that highlights the dungeon area panel's close button and sets it as the click
 * region, reporting an error when the reference is null.
 */
using UnityEngine;

public class NewbieGuideClickAreaDungeonCloseScript : NewbieGuideBaseScript
{
    public NewbieGuideClickAreaDungeonCloseScript()
    {
    }

    protected override void Initialize()
    {
        GameObject closeButton = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaControl.closeButton;
        // A null button skips base initialization, so this step gets no click region at all.
        if (null != closeButton)
        {
            base.SetClickRegion(closeButton);
            base.AddHighLightGameObject(closeButton, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickAreaDungeonCloseScript初始化失败，找不到关闭按钮");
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
