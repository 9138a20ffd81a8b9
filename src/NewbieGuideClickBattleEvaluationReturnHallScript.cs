/*
 * Guide step that highlights a return button on the battle evaluation control and sets it as the
 * click region, reporting an error when that button is missing.
 */
using UnityEngine;

public class NewbieGuideClickBattleEvaluationReturnHallScript : NewbieGuideBaseScript
{
    public NewbieGuideClickBattleEvaluationReturnHallScript()
    {
    }

    protected override void Initialize()
    {
        // Param[0], cast to uint, selects which return button the evaluation control hands back.
        GameObject newbieGuideReturnHallButton = Assets.Scripts.Common.MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.GetNewbieGuideReturnHallButton((uint) base.currentConf.Param[0]);
        if (null != newbieGuideReturnHallButton)
        {
            base.SetClickRegion(newbieGuideReturnHallButton);
            base.AddHighLightGameObject(newbieGuideReturnHallButton, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickBattleEvaluationReturnHallScript初始化失败，找不到返回按钮");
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
