/*
 * Guide step that waits for the lottery control's CompleteSingleEvent. When the event fires, it
 * highlights the single-award confirm button and sets it as the click region. Until then the step
 * stays uninitialized, and timeout checking is off so that wait can last.
 */
using UnityEngine;

public class NewbieGuideClickCloseNewChouJiangResult : NewbieGuideBaseScript
{
    public NewbieGuideClickCloseNewChouJiangResult()
    {
    }

    protected override void Initialize()
    {
        if (Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl == null)
        {
            return;
        }
        // Initialize only subscribes; the click region and highlight are set later, inside
        // MyCompleteHandler.
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteSingleEvent += new UILotteryControl.ChouJiangDelegate(this.MyCompleteHandler);
    }

    private void MyCompleteHandler()
    {
        // Guards against the lottery control having gone away between the subscription and the
        // event.
        if (Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl == null)
        {
            return;
        }
        GameObject confirmButton = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl.singleAward.confirmButton;
        if (null != confirmButton)
        {
            base.SetClickRegion(confirmButton);
            base.AddHighLightGameObject(confirmButton, true);
            base.Initialize();
        }
        // The handler unsubscribes even when the confirm button is null, so a later event does not
        // retry the highlight.
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteSingleEvent -= new UILotteryControl.ChouJiangDelegate(this.MyCompleteHandler);
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

    protected override bool IsDelegateCheckTimeOut()
    {
        return false;
    }
}
