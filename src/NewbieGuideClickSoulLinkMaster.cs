/*
 * Picks a character item from the soul link master list panel and makes it the highlighted click
 * region of the guide step.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkMaster : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // A missing control or master list panel returns silently, skipping both Error and base
        // setup.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.masterListPanel)
            return;

        // The first config parameter becomes a flag: 0 gives false and any other value gives true.
        // For example, Param[0]=2 passes true to GetNewbieGuideCharacterItem.
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.masterListPanel.GetNewbieGuideCharacterItem(currentConf.Param[0] != 0);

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
