using UnityEngine;

/// <summary>The characters a slaver can be chosen from for the soul link.</summary>
public class UISoulLinkChoosePanel : MonoBehaviour
{
    public GameObject[] characterItems = new GameObject[0];

    /// <summary>Run with the tapped character's item.</summary>
    public UIEventListener.VoidDelegate onSelect;

    /// <summary>Wires the items' taps; the soul link window calls it once.</summary>
    public void Initialize()
    {
        for (int i = 0; i < characterItems.Length; i++)
        {
            if (characterItems[i] != null)
            {
                UIEventListener.Get(characterItems[i]).onClick = ItemClickHandler;
            }
        }
    }

    /// <summary>The first character item shown (null when there is none).</summary>
    public GameObject GetNewbieGuideChooseCharacterItem()
    {
        for (int i = 0; i < characterItems.Length; i++)
        {
            if (characterItems[i] != null && characterItems[i].activeSelf)
            {
                return characterItems[i];
            }
        }
        return null;
    }

    private void ItemClickHandler(GameObject go)
    {
        if (onSelect != null)
        {
            onSelect(go);
        }
    }
}
