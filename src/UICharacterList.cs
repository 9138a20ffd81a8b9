/*
 * Fills a scrolling grid with pooled character items, one per role ID plus empty placeholders up
 * to six, and returns them to the pool on refresh or clear. Awake registers the item prefab with
 * UIResourcesPool and hooks the grid's completion event so the scroll view snaps back once layout
 * finishes. RefreshContent then frees the old children, creates new ones and repositions the grid.
 */
using Assets.Scripts.Common;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIScrollView)), RequireComponent(typeof(UIPanel)), RequireComponent(typeof(UIGridExtended))]
public class UICharacterList : MonoBehaviour
{
    private const int CHARACTER_PREFAB_NUM = 4;
    private const int CHARACTER_LIST_NUM = 6;
    private int mPrefabID;
    private string mItemPrefabPath = "UIPrefabs/Hall/UICharacterListItem";
    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;

    public UICharacterList()
    {
    }

    private void Awake()
    {
        // The returned ID is needed by every later GetPrefabInstance call, so Awake must run
        // before InitItem.
        this.mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.mItemPrefabPath, 4u);
        this.mScrollView = base.GetComponent<UIScrollView>();
        this.mGridExtended = base.GetComponent<UIGridExtended>();
        this.mGridExtended.CompleteEvent += new UIGridExtended.CompleteDelegate(this.GirdCompleteHandler);
    }

    public void Clear()
    {
        // Child 0 is freed on each pass; the loop ends only once FreePrefab moves it out from
        // under this transform, otherwise childCount never drops.
        while (base.transform.childCount != 0)
        {
            UICharacterListItem listItem = base.transform.GetChild(0).gameObject.GetComponent<UICharacterListItem>();
            if (listItem != null)
            {
                // Deselecting first sends the instance back to the pool unselected.
                listItem.OnSel(false);
            }
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(base.transform.GetChild(0).gameObject);
        }
    }

    private void GirdCompleteHandler()
    {
        this.mScrollView.ResetPosition(false);
    }

    private void InitItem(ulong roleid)
    {
        // If the pool yields nothing, the slot is skipped and the grid ends up one item short.
        GameObject prefabInstance = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(this.mPrefabID, base.transform, true, true, true, true);
        if (prefabInstance == null)
        {
            return;
        }
        UICharacterListItem listItem = prefabInstance.GetComponent<UICharacterListItem>();
        if (listItem != null)
        {
            // Pointing the item's drag handler at this scroll view lets a drag that starts on an
            // item scroll the list.
            listItem.GetComponent<UIDragScrollView>().scrollView = this.mScrollView;
            listItem.RefreshContent(roleid);
        }
    }

    public GameObject GetNewbieGuideTeammateListItem(uint resId)
    {
        int childCount = base.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            UICharacterListItem listItem = base.transform.GetChild(i).GetComponent<UICharacterListItem>();
            if (listItem != null)
            {
                // Items with role ID 0 are skipped; resId 0 accepts the first remaining item,
                // otherwise resID must match.
                if (listItem.mRoleID != 0uL)
                {
                    if (resId == listItem.resID || resId == 0u)
                    {
                        return listItem.gameObject;
                    }
                }
            }
        }
        return null;
    }

    private void OnDestroy()
    {
    }

    public void RefreshContent(List<ulong> characterIDs)
    {
        while (base.transform.childCount != 0)
        {
            UICharacterListItem listItem = base.transform.GetChild(0).gameObject.GetComponent<UICharacterListItem>();
            if (listItem != null)
            {
                listItem.OnSel(false);
            }
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(base.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < characterIDs.Count; i++)
        {
            ulong roleid = characterIDs[i];
            this.InitItem(roleid);
        }
        // Pads to six slots with role ID 0: 4 IDs give 2 placeholders, and 8 IDs give none.
        for (int i = characterIDs.Count; i < 6; i++)
        {
            this.InitItem(0uL);
        }
        this.Reposition();
    }

    public void Reposition()
    {
        this.mGridExtended.Reposition();
    }
}
