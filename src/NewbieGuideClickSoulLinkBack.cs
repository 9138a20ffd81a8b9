/*
 * Points a guide step at the soul link control's close button. The button is set as the click
 * region and highlight before the base initializer is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkBack : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // A missing control or close button returns with no error report and no base setup. The
        // null check below only covers the resolved game object.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.closeBtn)
            return;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.closeBtn.gameObject;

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
