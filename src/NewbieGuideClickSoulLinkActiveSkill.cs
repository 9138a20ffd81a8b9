/*
 * Guides the player to the confirm button on the soul link skill panel. The button becomes the
 * click region and the highlight target before the base step setup runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkActiveSkill : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // If either the soul link control or its skill panel is missing, setup returns early.
        // Error is not called and base.Initialize does not run.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.skillPanel)
            return;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.skillPanel.confirmButton;

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到按钮");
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
