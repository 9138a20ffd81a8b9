/*
 * Guides a tap on the exchange button of the fusion collection screen, but the step ends only when
 * that control raises FusionCompleteEvent, not on the tap itself. Initialize subscribes
 * FusionCompleteHandler, which unsubscribes through ForceClear and then calls
 * DispatchCompleteEvent. Automatic completion is turned off by the false return below.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFusionExchangeScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = null;

        // The control is null-checked before use. When it is absent, go stays null and the step
        // ends in Error without subscribing.
        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.GetNewbieGuideExchangeButton();
        }

        if (null != go)
        {
            Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.FusionCompleteEvent += FusionCompleteHandler;
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFusionExchangeScript初始化失败，找不到按钮");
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
