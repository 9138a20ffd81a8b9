using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid that shows at least backItemCount cells: after its own cells it lays out background
/// cells (copies of backItem) in the places left empty.
/// </summary>
public class UIGridCustomBackground : UIGridExtended
{
    /// <summary>The empty cell shown in a free place; kept hidden itself.</summary>
    public GameObject backItem;

    public int backItemCount;

    private List<GameObject> mBackItems = new List<GameObject>();

    public override void Reposition()
    {
        RemoveBackItems();
        if (backItem != null)
        {
            backItem.SetActive(false);
            int used = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    used++;
                }
            }
            for (int i = used; i < backItemCount; i++)
            {
                GameObject back = Object.Instantiate(backItem, transform) as GameObject;
                back.name = backItem.name;
                back.SetActive(true);
                mBackItems.Add(back);
            }
        }
        base.Reposition();
    }

    /// <summary>Takes the background cells away, leaving the grid's own cells.</summary>
    public void RemoveBackItems()
    {
        for (int i = 0; i < mBackItems.Count; i++)
        {
            if (mBackItems[i] != null)
            {
                Object.DestroyImmediate(mBackItems[i]);
            }
        }
        mBackItems.Clear();
    }
}
