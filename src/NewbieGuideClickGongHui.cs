/*
 * Guides a tap on the hall main control's SociatyBtn. When mainControl is null, Initialize returns
 * silently, with no Error and no base initialization. A null button object reports Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickGongHui : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (null == MonoSingleton<UIHallManager>.GetInstance().mainControl)
        {
            return;
        }

        GameObject go = (MonoSingleton<UIHallManager>.GetInstance().mainControl.SociatyBtn).gameObject;

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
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
