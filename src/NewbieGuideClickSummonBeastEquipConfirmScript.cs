/*
 * Guides a click on the summon beast equip confirm button, but the step finishes only when the
 * strengthen control's summon beast info raises FollowEvent. Initialize subscribes the handler,
 * then sets the click region and highlight. Automatic completion is turned off, so
 * FollowCompleteHandler unsubscribes through ForceClear and then dispatches completion itself.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastEquipConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        var btn = Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.GetNewbieGuideEquipConfirmGameObject();

        if (null != btn)
        {
            // The handler is subscribed only when the confirm button exists. When it is missing,
            // nothing is hooked and Error is called.
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.summonBeastInfo.FollowEvent += FollowCompleteHandler;
            SetClickRegion(btn);
            AddHighLightGameObject(btn, true);
            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickSummonBeastEquipConfirmScript初始化失败，找不到确定按钮");
        }
    }

    protected override void ForceClear()
    {
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.summonBeastInfo.FollowEvent -= FollowCompleteHandler;
    }

    private void FollowCompleteHandler()
    {
        // Unsubscribing before dispatching means a later FollowEvent cannot send completion a
        // second time.
        ForceClear();
        DispatchCompleteEvent();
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
