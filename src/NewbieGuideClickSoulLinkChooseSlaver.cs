/*
 * Gets the character item that the soul link choose panel offers for the guide, then limits clicks
 * to it and highlights it before the base setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSoulLinkChooseSlaver : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // A missing control or choose panel skips setup silently. A null item returned by the
        // panel goes to Error instead.
        if (null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl || null == MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.choosePanel)
            return;

        GameObject go = MonoSingleton<UIHallManager>.GetInstance().SoulLinkControl.choosePanel.GetNewbieGuideChooseCharacterItem();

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
