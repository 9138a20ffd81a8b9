/*
 * Guides a click on the smithy compose confirm button. Along with the click region and highlight,
 * it subscribes to the compose control's EffectCompleteEvent. Because auto-dispatch is declined,
 * the step completes only when that event fires, and the handler unsubscribes through ForceClear
 * before dispatching.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickEquipmentCombineScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().smithyComposeControl.GetNewbieGuideConfirmGameObject();
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            // Subscribes only when the button exists, and before base.Initialize runs.
            Singleton<UIHallManagerRegister>.GetInstance().smithyComposeControl.EffectCompleteEvent += EffectCompleteHandler;
            
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickEquipmentCombineScript初始化失败,找不到合成按钮");
        }
    }

    protected override void ForceClear()
    {
        Singleton<UIHallManagerRegister>.GetInstance().smithyComposeControl.EffectCompleteEvent -= EffectCompleteHandler;
    }

    private void EffectCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        // Returning false leaves completion to EffectCompleteHandler.
        return false;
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
