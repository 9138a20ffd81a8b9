using Assets.Scripts.Common;
using UnityEngine;

/// <summary>The arena battle's result screen: its panel's continue button goes back to the hall.</summary>
public class UIArenaEvaluationControl : UIBaseControl
{
    public UIArenaEvaluationPanel evaluationPanel;

    protected override void OnInitialize()
    {
        UIEventListener.Get(evaluationPanel.continueButton).onClick = OnClickContinue;
    }

    protected override void OnControlEnable()
    {
        evaluationPanel.Initialize();
    }

    private void OnClickContinue(GameObject go)
    {
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
    }
}
