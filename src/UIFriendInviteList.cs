/*
 * A virtualized scroll list of friend invites. The ScrollViewAdapter calls back here to create,
 * fill and refill rows by data index, and the rows come from a resource pool. RefreshContent frees
 * every current row, swaps in the new invite list, sets the adapter up for its count and item
 * size, builds the first rows and lays out the grid again. When the grid finishes, the scroll view
 * resets to its start.
 */
using Assets.Scripts.Common;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]//必须挂到有UIScrollView和UIPanel的控件上
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFriendInviteList : MonoBehaviour
{
    /// <summary>
    /// Instance count registered with the pool for the invite row prefab.
    /// </summary>
    private const int FRIEND_PREFAB_NUM = 4;

    [System.NonSerialized]
    [HideInInspector]
    public string invitePrefab = "UIPrefabs/Friend/UIFriendInviteItem";
    private int invitePrefabID;
    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;
    private UIPanel mPanel;
    private ScrollViewAdapter mScrollViewAdapter;
    private ListView<FriendInvite> mFriends;

    /// <summary>
    /// Row height and width passed to the adapter for positioning the rows.
    /// </summary>
    private int itemHeight = 120;
    private int itemWidth = 680;

    private void Awake()
    {
        invitePrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(invitePrefab, FRIEND_PREFAB_NUM);

        mScrollView = GetComponent<UIScrollView>();
        mGridExtended = GetComponent<UIGridExtended>();
        mPanel = GetComponent<UIPanel>();
        mScrollViewAdapter = GetComponent<ScrollViewAdapter>();
        mPanel.EnableScrollStrategy();
        // Adapter and grid callbacks are hooked once in Awake, so later refreshes only change the
        // data.
        mGridExtended.CompleteEvent += GirdCompleteHandler;
        mScrollViewAdapter.itemInit += InitItem;
        mScrollViewAdapter.createItem += CreateItem;
        mScrollViewAdapter.refreshContent += ItemRefreshContent;
        mFriends = new ListView<FriendInvite>();
    }

    public void RefreshContent(ListView<FriendInvite> friends)
    {
        // The loop ends only because FreePrefab takes each child off this transform.
        while (this.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(this.transform.GetChild(0).gameObject);
        }
        // Stores the caller's list itself rather than a copy, so refills by index read whatever
        // that list holds at that moment.
        mFriends = friends;
        mScrollViewAdapter.InitBehavior(mScrollView, mPanel, mFriends.Count);
        mScrollViewAdapter.InitItemScale(itemHeight, itemWidth, 0);
        mScrollViewAdapter.InitContent(3);
        mGridExtended.Reposition();
    }

    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition(false);
    }


    private UIFriendInviteItem CreateItem()
    {
        UIFriendInviteItem tempItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(invitePrefabID, this.transform, true, true, true, true).GetComponent<UIFriendInviteItem>();
        if (tempItem != null)
        {
            UIEventListener.Get(tempItem.gameObject).onClick = FriendItemClickHandler;
        }
        return tempItem;
    }

    private UIFriendInviteItem InitItem(int index)
    {
        UIFriendInviteItem tempItem = CreateItem();
        // An index outside mFriends leaves the new row created but unfilled.
        if (tempItem != null && index < mFriends.Count && index >= 0)
        {
            tempItem.RefreshContent(mFriends[index]);
        }
        return tempItem;
    }

    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFriendInviteItem tempItem = adapterItem as UIFriendInviteItem;

        // A reused row whose index is out of range keeps its earlier content.
        if (tempItem != null && dataIndex < mFriends.Count && dataIndex >= 0)
        {
            tempItem.RefreshContent(mFriends[dataIndex]);
        }
    }

    private void FriendItemClickHandler(GameObject go)
    {
    }
}
