/*
 * Guide step that highlights the battle evaluation control's next button and sets it as the click
 * region. A missing button reports an error and leaves the step uninitialized.
 */
using UnityEngine;

public class NewbieGuideClickContinueFightScript : NewbieGuideBaseScript
{
    public NewbieGuideClickContinueFightScript()
    {
    }

    protected override void Initialize()
    {
        GameObject nextBtn = Assets.Scripts.Common.MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.nextBtn;
        if (null != nextBtn)
        {
            base.SetClickRegion(nextBtn);
            base.AddHighLightGameObject(nextBtn, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickContinueFightScript初始化失败，找不到继续按钮");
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
