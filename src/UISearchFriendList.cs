/*
 * Shows search or recommendation results in a pooled, recycling scroll list of UISearchFriendItem
 * rows. Awake registers a pool of four prefabs and connects the grid and scroll adapter events.
 * RefreshContent frees the old rows, sizes the adapter for the new count and builds the visible
 * rows. The adapter then calls InitItem, CreateItem and ItemRefreshContent to fill rows from the
 * stored list, where each entry is cast to RecommendFriend.
 */
using Assets.Scripts.Common;
using PkgCS;
using System;
using UnityEngine;

[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
public class UISearchFriendList : MonoBehaviour
{
    /// <summary>
    /// Pool size for the row prefab; RefreshContent builds one row fewer, so three at first.
    /// </summary>
    const int FRIEND_PREFAB_NUM = 4;

    [System.NonSerialized]
    [HideInInspector]
    public string friendPrefab = "UIPrefabs/Friend/UISearchFriendItem";
    int friendPrefabID;

    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;
    private UIPanel mPanel;
    private ScrollViewAdapter mScrollViewAdapter;

    private ListView<Friend> mFriends;
    /// <summary>
    /// Row size in pixels, passed to the adapter as height then width.
    /// </summary>
    private int itemHeight = 120;
    private int itemWidth = 680;

    private int mCurrentIndex;

    private bool mIsFirstOpen = true;
    void Awake()
    {
        friendPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(friendPrefab, FRIEND_PREFAB_NUM);
        mScrollView = GetComponent<UIScrollView>();
        mGridExtended = GetComponent<UIGridExtended>();
        mPanel = GetComponent<UIPanel>();
        mPanel.EnableScrollStrategy();
        mScrollViewAdapter = GetComponent<ScrollViewAdapter>();

        mGridExtended.CompleteEvent += GirdCompleteHandler;

        mScrollViewAdapter.itemInit += InitItem;
        mScrollViewAdapter.createItem += CreateItem;
        mScrollViewAdapter.refreshContent += ItemRefreshContent;
    }

    void OnEnable()
    {
        mIsFirstOpen = true;
    }

    /// <summary>
    /// The list is stored before the adapter runs, because the adapter callbacks index into
    /// mFriends.
    /// </summary>
    public void RefreshContent(ListView<Friend> friends)
    {
        mFriends = friends;

        ClearContent();
        mScrollViewAdapter.InitBehavior(mScrollView, mPanel, friends.Count);
        mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
        mScrollViewAdapter.InitContent(FRIEND_PREFAB_NUM - 1);
        mGridExtended.Reposition();
        mIsFirstOpen = false;
    }

    UISearchFriendItem CreateItem()
    {
        var item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(friendPrefabID, transform,
                        true, true, true, true).GetComponent<UISearchFriendItem>();

        return item;
    }

    UISearchFriendItem InitItem(int index)
    {
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(friendPrefabID, transform
                        , true, true, true, true);

        if (null == go)
            return null;

        var item = go.GetComponent<UISearchFriendItem>();
        // Fills the row only when the index lies inside the stored list; otherwise the row is
        // returned empty.
        if (item != null && mFriends != null && index >= 0 && index < mFriends.Count)
            item.RefreshContent(mFriends[index] as RecommendFriend);
        return item;
    }

    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        var item = adapterItem as UISearchFriendItem;
        if (null != item)
        {
            item.RefreshContent(mFriends[dataIndex] as RecommendFriend);
        }
    }

    /// <summary>
    /// The loop relies on FreePrefab moving the child out from under this transform; if it did not,
    /// childCount would never fall.
    /// </summary>
    public void ClearContent()
    {
        // clear all
        while (transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Once the grid finishes laying out, the scroll view goes back to its start.
    /// </summary>
    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    #region custom callback
    void FriendItemClickHandler(GameObject go)
    {
    }
    #endregion

    #region for NewbieGuide
    /// <summary>
    /// Gives the newbie guide the add button of the first child row, or null when there are no
    /// rows.
    /// </summary>
    public GameObject GetNewbieGuideAddFriendGameObject()
    {
        if (transform.childCount != 0)
        {
            UISearchFriendItem itemBase = transform.GetChild(0).GetComponent<UISearchFriendItem>();
            if (null != itemBase)
            {
                return itemBase.addBtn;
            }
        }
        return null;
    }
    #endregion
}
