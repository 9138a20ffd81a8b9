using UnityEngine;

/// <summary>
/// The detail of a trial (shown from the hall's common control) with the button
/// that starts it. SyncCompleteEvent is raised each time the panel has come up with its detail.
/// </summary>
public class UITrialDetailPanel : MonoBehaviour
{
    public delegate void DetailDelegate();

    public event DetailDelegate SyncCompleteEvent;

    public GameObject startButton;

    private void OnEnable()
    {
        if (SyncCompleteEvent != null)
        {
            SyncCompleteEvent();
        }
    }
}
