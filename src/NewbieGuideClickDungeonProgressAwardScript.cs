/*
 * Points the guide at the dungeon control's progress award button. It sets the button as click
 * region and highlight, then runs the base setup. A null button leads to Error; both base-class
 * queries answer true.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDungeonProgressAwardScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().dungeonControl.GetNewbieGuideProgressAwardButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDungeonProgressAwardScript初始化失败，找不到宝箱按钮");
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
