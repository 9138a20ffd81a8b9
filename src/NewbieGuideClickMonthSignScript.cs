/*
 * Guides the player to the month sign-in button by making it the click region and highlighting it.
 * The step ends when the sign-in control raises CompleteEvent, not on the click itself.
 * SignCompleteHandler unsubscribes through ForceClear before it dispatches completion.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickMonthSignScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject signButton = Singleton<UIHallManagerRegister>.GetInstance().monthSignInControl.GetNewbieGuideSignGameObject();

        if (null != signButton)
        {
            // The handler is subscribed only when the button exists. Removing a handler that was
            // never added does nothing, so ForceClear is harmless either way.
            Singleton<UIHallManagerRegister>.GetInstance().monthSignInControl.CompleteEvent += SignCompleteHandler;
            SetClickRegion(signButton);
            AddHighLightGameObject(signButton, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickMonthSignScript初始化失败，找不到签到按钮");
        }
    }

    private void SignCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ForceClear()
    {
        Singleton<UIHallManagerRegister>.GetInstance().monthSignInControl.CompleteEvent -= SignCompleteHandler;
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        // Completion is dispatched by SignCompleteHandler instead.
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
