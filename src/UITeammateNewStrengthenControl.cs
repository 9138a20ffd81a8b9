using UnityEngine;

/// <summary>Strengthens a teammate: the button that confirms it, and the one that closes the window.</summary>
public class UITeammateNewStrengthenControl : UIBaseControl
{
    public GameObject confirmButton;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
