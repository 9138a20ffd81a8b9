using UnityEngine;

/// <summary>
/// The world boss's detail: the button that starts the fight (its tap goes to onStartClick, for
/// the hall manager) and the close button. SyncCompleteEvent is raised each time it has come up.
/// </summary>
public class UIWorldBossDetailControl : UIBaseControl
{
    public delegate void WorldBossDetailDelegate();

    public event WorldBossDetailDelegate SyncCompleteEvent;

    public GameObject startButton;

    public GameObject closeButton;

    /// <summary>Run with the tapped start button.</summary>
    public UIEventListener.VoidDelegate onStartClick;

    protected override void OnPreInitialize()
    {
        if (startButton != null)
        {
            UIEventListener.Get(startButton).onClick = StartClickHandler;
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    protected override void OnControlEnable()
    {
        if (SyncCompleteEvent != null)
        {
            SyncCompleteEvent();
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    public GameObject GetNewbieGuideStartGameObject()
    {
        return startButton;
    }

    private void StartClickHandler(GameObject go)
    {
        if (onStartClick != null)
        {
            onStartClick(go);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
