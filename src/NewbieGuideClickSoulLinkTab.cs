/*
 * Highlights one tab of the soul link tab bar, chosen by Param[0], and makes it the guide step's
 * click region.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkTab : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // A missing control or tab bar ends Initialize silently.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.tabBar)
            return;

        // An index past the end falls back to the first tab. With Param[0]=3 and 2 tabs, 3 < 2
        // fails, so index is 0. With Param[0]=1 the index stays 1.
        int index = currentConf.Param[0] < MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.tabBar.list.Count ? currentConf.Param[0] : 0;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.tabBar.list[index].gameObject;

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
