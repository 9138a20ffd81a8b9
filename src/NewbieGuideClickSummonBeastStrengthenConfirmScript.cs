/*
 * Guides a click on the confirm button of the summon beast strengthen control, but completes the
 * step only when that control raises CompleteEvent. Automatic completion is disabled.
 * StrengthenCompleteHandler unsubscribes through ForceClear first, so a repeated event cannot
 * dispatch completion twice.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastStrengthenConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.GetNewbieGuideStrengthenConfirmGameObject();
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);

            // Subscribed before base.Initialize, so the handler is in place when the step starts.
            // When the button is missing, nothing is subscribed.
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.CompleteEvent += StrengthenCompleteHandler;

			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickSummonBeastStrenthenConfirmScript初始化失败，找不到确定按钮");
		}
    }

    private void StrengthenCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.CompleteEvent -= StrengthenCompleteHandler;
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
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
