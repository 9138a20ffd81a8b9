using UnityEngine;

/// <summary>
/// The equipment bag of the leader info window: the equipments that fit the focused slot (by id)
/// and the button that confirms the choice.
/// </summary>
public class UILeaderEquipmentControl : UIBaseControl
{
    public GameObject[] listItems = new GameObject[0];

    /// <summary>The equipment id of each list item.</summary>
    public uint[] listItemIDs = new uint[0];

    public GameObject confirmButton;

    private GameObject mSelectedItem;

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < listItems.Length; i++)
        {
            if (listItems[i] != null)
            {
                UIEventListener.Get(listItems[i]).onClick = ItemClickHandler;
            }
        }
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        }
    }

    /// <summary>The list item of that equipment id; with shownOnly only an item on display counts.</summary>
    public GameObject GetNewbieGuideListItemGameObject(uint id, bool shownOnly)
    {
        for (int i = 0; i < listItems.Length && i < listItemIDs.Length; i++)
        {
            if (listItemIDs[i] == id && listItems[i] != null && (!shownOnly || listItems[i].activeSelf))
            {
                return listItems[i];
            }
        }
        return null;
    }

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    private void ItemClickHandler(GameObject go)
    {
        mSelectedItem = go;
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if (mSelectedItem != null)
        {
            controlEnabled = false;
        }
    }
}
