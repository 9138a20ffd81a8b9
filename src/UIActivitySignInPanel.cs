/*
 * Taps are wired in OnPreInitialize: the sign button goes to SignClickHandler and the close button
 * hides the panel. OnBack hides it the same way, and the tutorial getters return the two buttons
 * as they are.
 */
using UnityEngine;

/// <summary>
/// The daily sign-in: the button that signs in for today (then shows the signed mark and raises
/// CompleteEvent) and the close button.
/// </summary>
public class UIActivitySignInPanel : UIBaseControl
{
    public delegate void ActivitySignDelegate();

    public event ActivitySignDelegate CompleteEvent;

    public GameObject signButton;

    public GameObject signedMark;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        if (signButton != null)
        {
            UIEventListener.Get(signButton).onClick = SignClickHandler;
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

    public GameObject GetNewbieGuideSignGameObject()
    {
        return signButton;
    }

    public GameObject GetNewbieGuideCloseGameObject()
    {
        return closeButton;
    }

    private void SignClickHandler(GameObject go)
    {
        // signedMark is optional; a panel without one still raises the event.
        if (signedMark != null)
        {
            signedMark.SetActive(true);
        }
        // The null check is needed because invoking an event that has no subscribers would throw.
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
