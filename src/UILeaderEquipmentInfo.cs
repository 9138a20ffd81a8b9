using UnityEngine;

/// <summary>The equipment in the focused slot of the leader info window, and its strengthen button.</summary>
public class UILeaderEquipmentInfo : MonoBehaviour
{
    public UILabel nameLabel;

    public GameObject strengthenButton;

    /// <summary>Shows the equipment (null: the slot is empty, nothing to strengthen).</summary>
    public void Show(Equipment equipment)
    {
        gameObject.SetActive(true);
        if (nameLabel != null)
        {
            nameLabel.text = equipment != null ? equipment.name : string.Empty;
        }
        if (strengthenButton != null)
        {
            strengthenButton.SetActive(equipment != null);
        }
    }

    public GameObject GetNewbieGuideStrengthenGameObject()
    {
        return strengthenButton;
    }
}
