/*
 * Guides a click on the fusion combine button. Along with the click region and highlight, it
 * subscribes to the fusion control's FusionCompleteEvent. Since auto-dispatch is declined, the
 * step completes only when that event fires, and the handler unsubscribes through ForceClear
 * before dispatching.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFusionCombineScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = null;
        // The fusion control may be null; go then stays null and the Error path runs.
        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.GetNewbieGuideCombineButton();
        }
        
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            // Subscribes only once the button exists and before base.Initialize.
            Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.FusionCompleteEvent += FusionCompleteHandler;

            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFusionCombineScript初始化失败，找不到按钮");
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
        // Unsubscribes only if the fusion control still exists.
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
