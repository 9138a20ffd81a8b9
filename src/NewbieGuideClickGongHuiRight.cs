/*
 * Guides a tap on the createFamily object of the hall's family control, which is read after
 * casting familyControl to UIFamilyControl. A null familyControl makes Initialize return silently,
 * skipping both Error and base initialization.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickGongHuiRight : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (null == MonoSingleton<UIHallManager>.GetInstance().familyControl)
        {
            return;
        }

        GameObject go = (MonoSingleton<UIHallManager>.GetInstance().familyControl as UIFamilyControl).createFamily.gameObject;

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
