/*
 * Guides a tap on the fusion button of the fusion collection screen. The step does not end on the
 * tap but when the control raises FusionCompleteEvent, because automatic completion is switched
 * off by the false return below.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFusionScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = null;

        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.GetNewbieGuideFusionButton();
        }

        if (null != go)
        {
            // Subscribed only after the button is found, and ForceClear is the matching cleanup.
            // Removing a handler that was never added is a no-op in C#.
            Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.FusionCompleteEvent += FusionCompleteHandler;
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFusionScript初始化失败，找不到按钮");
        }
    }

    private void FusionCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        return false;
    }

    protected override void ForceClear()
    {
        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.FusionCompleteEvent -= FusionCompleteHandler;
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
