using UnityEngine;

/// <summary>The masters of the soul link window: the leader's item, then the teammates' items.</summary>
public class UISoulLinkMasterListPanel : MonoBehaviour
{
    public GameObject leaderItem;

    public GameObject[] teammateItems = new GameObject[0];

    /// <summary>Run with the tapped master's item.</summary>
    public UIEventListener.VoidDelegate onSelect;

    /// <summary>Wires the items' taps; the soul link window calls it once.</summary>
    public void Initialize()
    {
        if (leaderItem != null)
        {
            UIEventListener.Get(leaderItem).onClick = ItemClickHandler;
        }
        for (int i = 0; i < teammateItems.Length; i++)
        {
            if (teammateItems[i] != null)
            {
                UIEventListener.Get(teammateItems[i]).onClick = ItemClickHandler;
            }
        }
    }

    /// <summary>The leader's item, or (leader false) the first teammate's item shown.</summary>
    public GameObject GetNewbieGuideCharacterItem(bool leader)
    {
        if (leader)
        {
            return leaderItem;
        }
        for (int i = 0; i < teammateItems.Length; i++)
        {
            if (teammateItems[i] != null && teammateItems[i].activeSelf)
            {
                return teammateItems[i];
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
