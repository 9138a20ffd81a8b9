using UnityEngine;

/// <summary>
/// The awakening window of a character: the button that confirms the awakening. Once confirmed
/// the window closes and AwakeFinish is raised.
/// </summary>
public class UIActorAwakeControl : UIBaseControl
{
    public delegate void AwakeDelegate();

    public event AwakeDelegate AwakeFinish;

    public GameObject confirmButton;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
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

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    private void ConfirmClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (AwakeFinish != null)
        {
            AwakeFinish();
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
