/*
 * A confirm tap and back both hide the window by clearing controlEnabled, and the tutorial reaches
 * the confirm button through its getter.
 */
using UnityEngine;

/// <summary>Shown when a character has awakened, with the button that closes it.</summary>
public class UIActorAwakeSuccessControl : UIBaseControl
{
    public GameObject confirmButton;

    protected override void OnPreInitialize()
    {
        // Without a confirm button no tap is hooked, and only back closes the window.
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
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
    }
}
