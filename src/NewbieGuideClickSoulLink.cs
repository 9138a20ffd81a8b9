/*
 * Highlights the hall's soul link button and makes it the only click region for this guide step,
 * then runs the base step setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLink : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // If there is no main control, the step ends silently: Error is not called and
        // base.Initialize never runs.
        if (null == MonoSingleton<UIHallManager>.GetInstance().mainControl)
            return;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().mainControl.SoulLinkBtn.gameObject;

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
