/*
 * Guide step that makes the hall's lottery button the click region and highlights it. If the hall
 * main control is not set yet, Initialize returns silently, with no base initialization and no
 * error.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickNewChouJiang : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (MonoSingleton<UIHallManager>.GetInstance().mainControl == null)
        {
            return;
        }

        GameObject lotteryButton = MonoSingleton<UIHallManager>.GetInstance().mainControl.LotteryBtn.button;

        if (null != lotteryButton)
        {
            SetClickRegion(lotteryButton);
            AddHighLightGameObject(lotteryButton, true);
            // Base initialization runs last, after the click region and highlight are in place.
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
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
