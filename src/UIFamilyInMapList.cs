/*
 * Shows family members on the current map in a virtualized list driven by a ScrollViewAdapter.
 * Init runs once: it registers the row prefab, caches components, resets scrolling after grid
 * layout and subscribes the adapter's callbacks. RefreshContent calls Init itself, then clears the
 * rows and hands the member count to the adapter. Each created row gets a click handler and a drag
 * target. A click passes the row's info to FamilyMapManager.SetVisible, stores the returned value
 * on the row and redraws it.
 */
using UnityEngine;

[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
public class UIFamilyInMapList : MonoBehaviour
{
    string itemPrefabPath = "UIPrefabs/Family/FamilyInMapListItem";
    const int PREFAB_NUM = 1;
    int itemWidth = 370;
    int itemHeight = 40;
    int ItemPrefabPathID;

    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;
    private bool mIsInit;
    private UIPanel mPanel;
    private ScrollViewAdapter mScrollViewAdapter;
    private ListView<FamilyInMapMemberInfo> mBriefInfoList;
    private UIResourcesPool mUIResourcesPool;

    /// <summary>
    /// Public and guarded by mIsInit. There is no Awake here, so the first RefreshContent can be
    /// the call that initialises.
    /// </summary>
    public void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance();
            ItemPrefabPathID = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, PREFAB_NUM);

            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            mGridExtended.CompleteEvent += this.GirdCompleteHandler;

            mScrollViewAdapter = GetComponent<ScrollViewAdapter>();
            if (mScrollViewAdapter != null)
            {
                mScrollViewAdapter.itemInit += InitItem;
                mScrollViewAdapter.createItem += CreateItem;
                mScrollViewAdapter.refreshContent += ItemRefreshContent;
            }
            else
            {
                ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
            }

            mIsInit = true;

        }
    }

    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            // Relies on FreePrefab taking child 0 off this transform, otherwise the next loop pass
            // sees the same child.
            Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    public void RefreshContent(ListView<FamilyInMapMemberInfo> players)
    {
        Init();
        ClearContent();
        // Kept by reference. InitItem and ItemRefreshContent index it later without a bounds
        // check, so every adapter index must be below players.Count.
        mBriefInfoList = players;

        if (mScrollViewAdapter != null)
        {
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, players.Count);

            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth, 0);
            mScrollViewAdapter.InitContent(3);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }

        if (mGridExtended != null)
        {
            mGridExtended.Reposition();
        }
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition(false);
    }

    /// <summary>
    /// Builds the row through CreateItem, so it also gets the click handler and drag target, then
    /// fills it from the data at index.
    /// </summary>
    private UIFamilyInMapListItem InitItem(int index)
    {
        UIFamilyInMapListItem item = CreateItem();

        if (item != null)
        {
            item.RefreshContent(mBriefInfoList[index]);
        }
        return item;
    }

    private UIFamilyInMapListItem CreateItem()
    {
        // Returns null and logs when the pool gives no instance or the instance has no row
        // component. Callers then skip the fill.
        GameObject o = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform);
        if (o != null)
        {
            UIFamilyInMapListItem item = o.GetComponent<UIFamilyInMapListItem>();
            if (item != null)
            {
                // Assigning onClick replaces any handler left on a reused pooled object instead of
                // adding a second one.
                UIEventListener.Get(o).onClick = MemberItemClickHandler;
                // Drags on the row scroll this list.
                item.gameObject.GetComponent<UIDragScrollView>().scrollView = mScrollView;
                return item;
            }
            else
            {
                Debug.LogError("UIFamilyInMapListItem GetComponent null");
            }
        }
        else
        {
            Debug.LogError("UIFamilyInMapListItem GetPrefabInstance null");
        }
        return null;
    }

    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyInMapListItem item = adapterItem as UIFamilyInMapListItem;
        if (item != null)
        {
            item.RefreshContent(mBriefInfoList[dataIndex]);
        }
    }

    /// <summary>
    /// The row's current info goes to SetVisible, and the row then shows whatever record comes
    /// back, such as a changed selection flag.
    /// </summary>
    private void MemberItemClickHandler(GameObject obj)
    {
        UIFamilyInMapListItem item = obj.GetComponent<UIFamilyInMapListItem>();
        if (item != null)
        {
            item.info = Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().SetVisible(item.info);
            item.RefreshContent(item.info);
        }
    }

    /// <summary>
    /// Removes the grid completion handler added in Init. The adapter callbacks and the pool entry
    /// are left as they are.
    /// </summary>
    private void OnDispose()
    {
        if (mGridExtended != null)
        {
            mGridExtended.CompleteEvent -= this.GirdCompleteHandler;
        }
    }
}
