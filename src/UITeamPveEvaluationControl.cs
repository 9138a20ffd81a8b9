using Assets.Scripts.Common;

/// <summary>
/// The team map's result. A failure shows why (Localization key Team_PVE_Fail_&lt;reason&gt;; 0:
/// the time is up); the confirm button goes back to the hall.
/// </summary>
public class UITeamPveEvaluationControl : UIBaseControl
{
    public UILabel resultLabel;
    public UIEventListener confirmBtn;

    protected override void OnInitialize()
    {
        if (confirmBtn != null)
        {
            confirmBtn.onClick = delegate
            {
                controlEnabled = false;
                MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
            };
        }
    }

    /// <summary>Shows the failure of that reason.</summary>
    public void RefreshContentFail(int reason)
    {
        if (resultLabel != null)
        {
            resultLabel.text = Localization.instance.Get("Team_PVE_Fail_" + reason);
        }
    }
}
