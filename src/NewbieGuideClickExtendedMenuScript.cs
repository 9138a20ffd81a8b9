/*
 * Points the guide at an extended menu entry of the main control, chosen by Param[0] cast to uint.
 * The entry becomes click region and highlight before base.Initialize runs. A null entry leads to
 * Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickExtendedMenuScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().mainControl.GetNewbieGuideExtendedMenuGameObject((uint)currentConf.Param[0]);
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickExtendedMenuScript初始化失败，找不到按钮");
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
