using UnityEngine;

/// <summary>
/// The arena window: the button that opens the arena deploy (its tap goes to onDeployClick, for
/// the hall manager) and the close button.
/// </summary>
public class UIArenaControl : UIBaseControl
{
    public GameObject deployButton;

    public GameObject closeButton;

    /// <summary>Run with the tapped deploy button.</summary>
    public UIEventListener.VoidDelegate onDeployClick;

    protected override void OnPreInitialize()
    {
        if (deployButton != null)
        {
            UIEventListener.Get(deployButton).onClick = DeployClickHandler;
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

    public GameObject GetNewbieGuideDeployGameObject()
    {
        return deployButton;
    }

    private void DeployClickHandler(GameObject go)
    {
        if (onDeployClick != null)
        {
            onDeployClick(go);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
