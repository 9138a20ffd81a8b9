/*
 * Guides a tap on the close object of the fusion collection screen. The control is null-checked
 * first, and when either the control or the object is missing, the step reports Error and skips
 * base initialization.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFusionReturnScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = null;

        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.GetNewbieGuideCloseGameObject();
        }

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFusionReturnScript初始化失败，找不到返回按钮");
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
