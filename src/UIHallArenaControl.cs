using UnityEngine;

/// <summary>
/// The arena part of the hall: the arena NPC and the button that starts an arena challenge (their
/// taps go to onButtonClick, for the hall manager).
/// </summary>
public class UIHallArenaControl : UIBaseControl
{
    public GameObject npcButton;

    public GameObject startButton;

    /// <summary>Run with the tapped object.</summary>
    public UIEventListener.VoidDelegate onButtonClick;

    protected override void OnPreInitialize()
    {
        if (npcButton != null)
        {
            UIEventListener.Get(npcButton).onClick = ButtonClickHandler;
        }
        if (startButton != null)
        {
            UIEventListener.Get(startButton).onClick = ButtonClickHandler;
        }
    }

    public GameObject GetNewbieGuideNPCGameObject()
    {
        return npcButton;
    }

    public GameObject GetArenaStartObject()
    {
        return startButton;
    }

    private void ButtonClickHandler(GameObject go)
    {
        if (onButtonClick != null)
        {
            onButtonClick(go);
        }
    }
}
