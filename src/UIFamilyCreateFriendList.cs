/*
 * Drives a scrolling friend list in which ScrollViewAdapter builds item instances from a pooled
 * prefab and fills them from mFriends. Awake caches the sibling components and hooks the adapter
 * and grid callbacks once. RefreshContent stores the new data and flag, frees the current children
 * back to the pool, and then starts the adapter again from the item count. The adapter then calls
 * InitItem for new rows and ItemRefreshContent for reused rows, and both bound-check the index
 * against mFriends. OnDispose clears the prefab from the pool.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyCreateFriendList : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps the prefab path out of the inspector, so this code value is always the
    /// one used.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public string friendPrefab = "UIPrefabs/Family/FamilyCreateFriendListItem";
   
   
    const int FRIEND_PREFAB_NUM = 1;
    private int friendPrefabID;
    
    /// <summary>
    /// Per-row height and width passed to the adapter in RefreshContent.
    /// </summary>
    int itemHeight = 120;
    int itemWidth = 680;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;
    UIPanel mPanel;
    ListPageRefresh mListPage;
    ScrollViewAdapter mScrollViewAdapter;

    ListView<FamilyFriendInfo> mFriends;
    bool mIsSocialFriend = false;
    bool mIsAwake = false;
    UIResourcesPool mUIResourcesPool;

    private void Awake()
    {
        // The guard lets RefreshContent call Awake itself when it runs before Unity has, without
        // the callbacks being registered twice.
        if (!mIsAwake)
        {
            mUIResourcesPool = UIResourcesPool.GetInstance();
            friendPrefabID = UIResourcesPool.GetInstance().AddPrefab(friendPrefab, FRIEND_PREFAB_NUM);
            
            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            // ListPageRefresh and ScrollViewAdapter are not listed in RequireComponent, so they
            // must already be on the object; the adapter is used without a null check.
            mListPage = GetComponent<ListPageRefresh>();
            mScrollViewAdapter = GetComponent<ScrollViewAdapter>();
            mPanel.EnableScrollStrategy();

            mGridExtended.CompleteEvent += new UIGridExtended.CompleteDelegate(GirdCompleteHandler);
            mScrollViewAdapter.itemInit += new ScrollViewAdapter.InitItem(InitItem);
            mScrollViewAdapter.createItem += new ScrollViewAdapter.CreateItem(CreateItem);
            mScrollViewAdapter.refreshContent += new ScrollViewAdapter.RefreshContent(ItemRefreshContent);

            mIsAwake = true;
        }
    }

    public void RefreshContent(ListView<FamilyFriendInfo> friends, bool isSocailFriend)
    {
        mFriends = friends;
        mIsSocialFriend = isSocailFriend;
        // The old rows are freed before the adapter is set up again, so no items from the previous
        // list stay under this transform.
        ClearContent();
        if (!mIsAwake)
        {
            Awake();
        }
        // mFriends is read without a null check here, so callers must pass a list.
        mScrollViewAdapter.InitBehavior(mScrollView, mPanel, mFriends.Count);
        mScrollViewAdapter.InitItemScale(itemHeight, itemWidth, 0);
        mScrollViewAdapter.InitContent(3);
        mGridExtended.Reposition();
    }

    /// <summary>
    /// 清除内容
    /// </summary>
    public void ClearContent()
    {
        // The loop always takes child 0 and stops only when childCount reaches zero, so each
        // FreePrefab call must take that child off this transform.
        while (transform.childCount != 0)
        {
            UIResourcesPool.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    UIFamilyCreateFriendListItem CreateItem()
    {
        // The prefab is registered with the pool again before every instance is taken, and the id
        // it returns replaces the stored one.
        friendPrefabID = UIResourcesPool.GetInstance().AddPrefab(friendPrefab, FRIEND_PREFAB_NUM);
        GameObject obj = UIResourcesPool.GetInstance().GetPrefabInstance(friendPrefabID, transform, true, true, true, true);
        if (obj == null)
        {
            return null;
        }
        UIFamilyCreateFriendListItem itemTwice = obj.GetComponent<UIFamilyCreateFriendListItem>();
        return itemTwice;
    }

    UIFamilyCreateFriendListItem InitItem(int index)
    {
        UIFamilyCreateFriendListItem itemTwice = CreateItem();
        if (itemTwice == null)
        {
            return null;
        }
        // Rows whose index is out of range or whose entry is null are still returned, just left
        // unfilled.
        if (mFriends != null && index < mFriends.Count && mFriends[index] != null)
        {
            itemTwice.RefreshContent(mFriends[index], mIsSocialFriend);
        }
        return itemTwice;
    }

    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        // Rows that are not friend items are skipped without an error.
        UIFamilyCreateFriendListItem itemTwice = adapterItem as UIFamilyCreateFriendListItem;
        if (itemTwice == null)
        {
            return;
        }
        if (mFriends != null && dataIndex < mFriends.Count && mFriends[dataIndex] != null)
        {
            itemTwice.RefreshContent(mFriends[dataIndex], mIsSocialFriend);
        }
    }

    public void OnDispose()
    {
        if (mUIResourcesPool != null)
        {
            // Frees the pool's entry for the last stored prefab id; it does nothing if Awake never
            // ran.
            mUIResourcesPool.Clear(friendPrefabID);
        }
    }

}
