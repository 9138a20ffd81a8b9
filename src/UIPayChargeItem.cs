/*
 * One row of the charge list: RefreshContent sets both labels and the shop id, and a confirm click
 * raises ConfirmEvent with that id.
 */
using UnityEngine;

public class UIPayChargeItem : MonoBehaviour
{
    public delegate void ConfirmDelegate(uint id);

    public UILabel nameLabel;

    public UILabel costLabel;

    public GameObject confirmButton;

    /// <summary>
    /// Occurs when confirm event.
    /// </summary>
    public event ConfirmDelegate ConfirmEvent;

    private uint mId;

    public void RefreshContent(string labelString, string costString, uint id)
    {
        nameLabel.text = labelString;
        costLabel.text = costString;
        mId = id;

        // Assigned with = rather than +=, so refreshing a pooled row again keeps only one click
        // handler.
        UIEventListener.Get(confirmButton).onClick = ConfirmHandler;
    }

    void ConfirmHandler(GameObject go)
    {
        if (ConfirmEvent != null)
        {
            ConfirmEvent(mId);
        }
    }
}
