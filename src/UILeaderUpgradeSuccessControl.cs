using UnityEngine;

/// <summary>
/// Shown when the leader has advanced, with the button that closes it; closing it
/// ends the advance (AdvanceCompleteEvent).
/// </summary>
public class UILeaderUpgradeSuccessControl : UIBaseControl
{
    public delegate void AdvanceDelegate();

    public event AdvanceDelegate AdvanceCompleteEvent;

    public GameObject confirmButton;

    protected override void OnPreInitialize()
    {
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        }
    }

    public override void OnBack()
    {
        ConfirmClickHandler(confirmButton);
    }

    private void ConfirmClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (AdvanceCompleteEvent != null)
        {
            AdvanceCompleteEvent();
        }
    }
}
