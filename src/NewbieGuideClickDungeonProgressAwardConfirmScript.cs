/*
 * Points the guide at the confirm button of the dungeon progress award. The button becomes click
 * region and highlight before base.Initialize runs. A null button leads to Error, and both
 * base-class queries answer true.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDungeonProgressAwardConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().dungeonControl.GetNewbieGuideProgressAwardConfirmButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDungeonProgressAwardConfirmScript初始化失败，找不到确定按钮");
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
