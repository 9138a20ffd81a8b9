/*
 * Points the guide at the dungeon control's hero button. It sets the button as click region and
 * highlight, then calls base.Initialize. A null button leads to Error; both base-class queries
 * answer true.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDungeonHeroScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().dungeonControl.GetNewbieGuideHeroButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDungeonHeroScript初始化失败，找不到英雄按钮");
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
