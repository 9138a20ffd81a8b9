using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Guides a click on the teammate combine confirm button, but finishes only when the combine
/// control raises EffectCompleteEvent. Automatic completion is off. EffectCompleteHandler
/// unsubscribes through ForceClear and then dispatches completion, so a second effect event cannot
/// complete the step again.
/// </summary>
public class NewbieGuideClickTeammateCombineConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
		GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateCombineControl.GetNewbieGuideConfirmGameObject();
		
		if (null != go)
        {
            // The handler is subscribed before the click region is set, and only when the button
            // exists. A missing button leaves nothing subscribed.
            MonoSingleton<UIHallManager>.GetInstance().teammateCombineControl.EffectCompleteEvent += EffectCompleteHandler;
            SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickTeammateCombineConfirmScript初始化失败，找不到确定按钮");
		}
	}

    private void EffectCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        MonoSingleton<UIHallManager>.GetInstance().teammateCombineControl.EffectCompleteEvent -= EffectCompleteHandler;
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
