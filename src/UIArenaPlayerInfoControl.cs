using UnityEngine;

/// <summary>
/// An arena opponent's info: the button that starts the challenge (its tap goes to onStartClick,
/// for the hall manager) and the close button.
/// </summary>
public class UIArenaPlayerInfoControl : UIBaseControl
{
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
