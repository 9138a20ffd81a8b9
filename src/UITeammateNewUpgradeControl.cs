using UnityEngine;

/// <summary>
/// Upgrades a teammate by feeding it materials: the material list (items by material id), and the
/// button that confirms the upgrade once materials are chosen.
/// </summary>
public class UITeammateNewUpgradeControl : UIBaseControl
{
    public GameObject[] materialItems = new GameObject[0];

    /// <summary>The material id of each item.</summary>
    public uint[] materialIDs = new uint[0];

    /// <summary>Per item, the mark shown while it is chosen.</summary>
    public GameObject[] chosenMarks = new GameObject[0];

    public GameObject confirmButton;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < materialItems.Length; i++)
        {
            if (materialItems[i] != null)
            {
                UIEventListener.Get(materialItems[i]).onClick = MaterialClickHandler;
            }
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

    /// <summary>The item of that material (null when the list does not hold it).</summary>
    public GameObject GetNewbieGuideMaterialListItem(uint materialID)
    {
        for (int i = 0; i < materialItems.Length && i < materialIDs.Length; i++)
        {
            if (materialIDs[i] == materialID)
            {
                return materialItems[i];
            }
        }
        return null;
    }

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    /// <summary>Chooses the material, or takes it back when it was chosen.</summary>
    private void MaterialClickHandler(GameObject go)
    {
        int index = System.Array.IndexOf(materialItems, go);
        if (index >= 0 && index < chosenMarks.Length && chosenMarks[index] != null)
        {
            chosenMarks[index].SetActive(!chosenMarks[index].activeSelf);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
