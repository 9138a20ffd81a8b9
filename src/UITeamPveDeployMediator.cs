/// <summary>
/// The team's deploy screen on the team map (opened by the map screen's deploy button); it is
/// closed by its own button, or from outside when the map's time is up.
/// </summary>
public class UITeamPveDeployMediator : UIBaseControl
{
    public UIEventListener closeBtn;

    protected override void OnInitialize()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick = delegate { CloseFromout(); };
        }
    }

    /// <summary>Closes the screen.</summary>
    public void CloseFromout()
    {
        controlEnabled = false;
    }
}
