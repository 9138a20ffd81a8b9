/*
 * Shows a scrollable list of families that can be joined, with each row made from a pooled prefab.
 * RefreshContent runs Init on first use, returns the current rows to the pool, stores the data
 * list and gives the row count to a ScrollViewAdapter. The adapter then calls back into InitItem,
 * CreateItem and ItemRefreshContent to build rows and rebind them by data index. Those callbacks
 * all read the stored list, so it must stay valid while the adapter can scroll. OnDispose removes
 * the grid subscription and clears the pooled prefab.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
public class UICreatedFamilyList : MonoBehaviour
{
    private const string itemPrefabPath = "UIPrefabs/Family/CreatedFamilyListItem";//item prefab
    private const int PREFAB_NUM = 1;
    /// <summary>
    /// Pool handle returned by AddPrefab in Init; every row request and the final Clear in
    /// OnDispose use it.
    /// </summary>
    private int ItemPrefabPathID;

    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;
    private bool mIsInit = false;
    private UIPanel mPanel;

    private ScrollViewAdapter mScrollViewAdapter;

    private ListView<CreatedFamilyInfo> infoList;
    private UIResourcesPool mUIResourcesPool;

    private int itemWidth = 864;
    private int itemHeight = 50;

    /// <summary>
    /// Guarded by mIsInit, so repeated calls from RefreshContent register the prefab and subscribe
    /// the callbacks only once; a second subscription would make each callback run twice.
    /// </summary>
    public void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();
            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab
                            (itemPrefabPath, PREFAB_NUM);

            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();

            mGridExtended.CompleteEvent += GirdCompleteHandler;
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

    /// <summary>
    /// Frees the first child until none remain, so the loop ends only if FreePrefab takes that
    /// object off this transform each time.
    /// </summary>
    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// players must not be null because its Count is read. Every index the adapter later passes to
    /// InitItem or ItemRefreshContent is read from this list.
    /// </summary>
    public void RefreshContent(ListView<CreatedFamilyInfo> players)
    {
        Init();
        ClearContent();
        infoList = players;

        if (mScrollViewAdapter != null)
        {
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, players.Count);
            // Rows are 50 high and 864 wide, passed height first.
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth, 0);
            mScrollViewAdapter.InitContent(3);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }

        // When the grid raises CompleteEvent, which Init subscribed to, GirdCompleteHandler resets
        // the scroll view to its start.
        mGridExtended.Reposition();
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Takes a pooled row parented under this transform and binds it at once to the entry at index.
    /// </summary>
    private UICreatedFamilyListItem InitItem(int index)
    {
        UICreatedFamilyListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true).GetComponent<UICreatedFamilyListItem>();
        item.RefreshContent(infoList[index]);

        return item;
    }

    /// <summary>
    /// Same as InitItem but without binding; the adapter fills the row later through
    /// ItemRefreshContent.
    /// </summary>
    private UICreatedFamilyListItem CreateItem()
    {
        UICreatedFamilyListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true).GetComponent<UICreatedFamilyListItem>();
        return item;
    }

    /// <summary>
    /// Rebinds a recycled row to a new data index; an item of another type is left unchanged.
    /// </summary>
    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UICreatedFamilyListItem item = adapterItem as UICreatedFamilyListItem;
        if (item != null)
        {
            item.RefreshContent(infoList[dataIndex]);
        }
    }

    public void ResetListPosition()
    {
        if (null != mGridExtended)
        {
            mGridExtended.Reposition();
        }
    }

    /// <summary>
    /// Detaches the grid handler and releases the pooled prefab registered in Init.
    /// </summary>
    public void OnDispose()
    {
        mGridExtended.CompleteEvent -= GirdCompleteHandler;
        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }
}
