/*
 * Builds a scrollable grid of part icons for one part type, optionally led by an extra entry, and
 * highlights the entry whose part ID and type match the current choice. The highlight is reported
 * through InitSelectedEvent during a refresh and through ChangeEvent on each click. The grid's
 * completion event resets the scroll view, so PreInitialize, which hooks it, must run before the
 * first refresh.
 */
using UnityEngine;
using PkgData;
using PkgCS;
using Assets.Scripts.Common;
using MainRoleSerialize;

public class UIChooseRoleCustomNormalList : MonoBehaviour
{
    public delegate void ListDelegate(AvatarItemData data);

    public event ListDelegate ChangeEvent;

    public event ListDelegate InitSelectedEvent;

    private int mPrefabID;

    private UIChooseRoleCustomNormalListItem mLastSelected;

    public void PreInitialize(int prefabID)
    {
        mPrefabID = prefabID;

        GetComponent<UIGridExtended>().CompleteEvent += GridCompleteHandler;
    }

    public void RefreshContent(AvatarPartDefData data, AvatarPartType partType, int selectedItemId, Character character, ListView<AvatarItem> list)
    {
        while (transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }

        UIScrollView scrollView = GetComponent<UIScrollView>();

        int count = list.Count;

        // When bWaerableFlag is 1, an extra entry built from part ID 0 and this part type goes
        // first, so it gets index 0 and list entries start at 1.
        if (data.bWaerableFlag == 1)
        {
            UIChooseRoleCustomNormalListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UIChooseRoleCustomNormalListItem>();
            item.RefreshContent(0, new AvatarItem(0, (AvatarPartType)data.bPartType), character);
            item.GetComponent<UIDragScrollView>().scrollView = scrollView;
            UIEventListener.Get(item.gameObject).onClick = ClickHandler;
            CheckSelected(selectedItemId, item, partType);
        }

        for (int i = 0; i < count; ++i)
        {
            UIChooseRoleCustomNormalListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UIChooseRoleCustomNormalListItem>();
            // Indices shift by the flag: with the flag at 1 and three list items, they get indices
            // 1, 2 and 3.
            item.RefreshContent(i + data.bWaerableFlag, list[i], character);
            item.GetComponent<UIDragScrollView>().scrollView = scrollView;
            UIEventListener.Get(item.gameObject).onClick = ClickHandler;
            CheckSelected(selectedItemId, item, partType);
        }

        UIGridExtended grid = GetComponent<UIGridExtended>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    private void CheckSelected(int selectedItemId, UIChooseRoleCustomNormalListItem item, AvatarPartType partType)
    {
        if (item == null || item.data == null || item.data.data == null)
        {
            return;
        }
        // Both ID and type must match, so an item with the same ID under another part type stays
        // unselected.
        if (selectedItemId == item.data.data.partID && partType == item.data.data.partType)
        {
            item.selected = true;
            mLastSelected = item;
            if (InitSelectedEvent != null)
            {
                // Raised for each match during the refresh, before later items are built.
                InitSelectedEvent(item.data.data);
            }
        }
        else
        {
            item.selected = false;
        }
    }

    private void GridCompleteHandler()
    {
        // Runs whenever the grid raises CompleteEvent, putting the scroll view back to its start
        // position.
        GetComponent<UIScrollView>().ResetPosition();
    }

    public void ClickHandler(GameObject go)
    {
        if (ChangeEvent != null)
        {
            UIChooseRoleCustomNormalListItem item = go.GetComponent<UIChooseRoleCustomNormalListItem>();
            if (item == null  || item.data == null)
            {
                return;
            }
            ChangeEvent(item.data.data);

            if (mLastSelected != null)
            {
                mLastSelected.selected = false;
            }
            item.selected = true;
            mLastSelected = item;
        }
    }
}
