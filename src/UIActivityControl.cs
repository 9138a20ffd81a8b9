using UnityEngine;

/// <summary>
/// The activities window: the list of activities (by activity id), the single button of the
/// activity shown, and the daily sign-in panel.
/// </summary>
public class UIActivityControl : UIBaseControl
{
    public GameObject[] activityItems = new GameObject[0];

    /// <summary>The activity id of each list item.</summary>
    public uint[] activityIDs = new uint[0];

    /// <summary>The button of an activity that has only one.</summary>
    public GameObject singleButton;

    public UIActivitySignInPanel signInPanel;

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

    /// <summary>The list item of that activity (null when the list does not hold it).</summary>
    public GameObject GetNewbieGuideActivityGameObject(uint activityID)
    {
        for (int i = 0; i < activityItems.Length && i < activityIDs.Length; i++)
        {
            if (activityIDs[i] == activityID)
            {
                return activityItems[i];
            }
        }
        return null;
    }

    public GameObject GetNewbieGuideSingleButtonGameObject()
    {
        return singleButton;
    }

    /// <summary>The close button of the sign-in panel.</summary>
    public GameObject GetSignCloseObject()
    {
        return signInPanel != null ? signInPanel.GetNewbieGuideCloseGameObject() : null;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
