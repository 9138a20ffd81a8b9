/*
 * Guides a tap on the go-to-next button of the battle evaluation screen. Initialize asks the
 * evaluation control for the button, makes it the highlighted click region, and only then runs
 * base initialization. A missing button goes to Error instead.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickBattleEvaluationGoToNextScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.GetNewbieGuideGoToNextButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickBattleEvaluationReturnHallScript初始化失败，找不到返回按钮");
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
