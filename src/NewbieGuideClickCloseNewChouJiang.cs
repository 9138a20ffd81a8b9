/*
 * Guide step that highlights the lottery control's close button and sets it as the click region.
 * If the lottery control is missing, it returns without any setup.
 */
using UnityEngine;

public class NewbieGuideClickCloseNewChouJiang : NewbieGuideBaseScript
{
    public NewbieGuideClickCloseNewChouJiang()
    {
    }

    protected override void Initialize()
    {
        // A missing lottery control returns silently without calling Error, leaving the step
        // uninitialized.
        if (Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl == null)
        {
            return;
        }
        // CloseBtn is a component, and its gameObject becomes both the click region and the
        // highlight.
        GameObject buttonGo = ((Component) Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CloseBtn).gameObject;
        if (null != buttonGo)
        {
            base.SetClickRegion(buttonGo);
            base.AddHighLightGameObject(buttonGo, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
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
