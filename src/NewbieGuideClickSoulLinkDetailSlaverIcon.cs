/*
 * Makes the slaver info element of the soul link detail panel the guide step's click region and
 * highlight, then runs the base setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkDetailSlaverIcon : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // Checks three links in order: control, detail panel, then slaver info. Each dereference
        // is reached only when the one before it exists, and any null ends Initialize with no
        // error.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.detailPanel || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.detailPanel.slaverInfo)
            return;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.detailPanel.slaverInfo.gameObject;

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
