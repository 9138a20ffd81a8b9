/*
 * Shows the family's former members in a virtualized list built by a ScrollViewAdapter.
 * Initialisation runs once, from Awake or from RefreshContent. It registers the row prefab, caches
 * the required components, and hooks the grid's completion event to reset the scroll position. It
 * also subscribes the adapter's item callbacks and FamilyManager's history list change event, so
 * the list rebuilds from the manager whenever that list changes. RefreshContent clears the rows,
 * keeps the list, and has the adapter create rows that InitItem and ItemRefreshContent fill by
 * data index. OnDestroy removes the event handlers and the pool entry.
 */
using UnityEngine;
using PkgCS;

/// <summary>
/// 历史成员列表
/// </summary>
[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
public class UIFamilyHistoryMemberList : MonoBehaviour
{
    string itemPrefabPath = "UIPrefabs/Family/FamilyHistoryMemberListItem";
    const int PREFAB_NUM = 1;
    /// <summary>
    /// Row size passed to InitItemScale, with height first and width second.
    /// </summary>
    int itemWidth = 846;
    int itemHeight = 50;
    int ItemPrefabPathID;

    private UIScrollView mScrollView;
    private UIGridExtended mGridExtended;
    private bool mIsInit;
    private UIPanel mPanel;
    private ScrollViewAdapter mScrollViewAdapter;
    private ListView<FamilyHistoryMemberInfo> mDataList;
    private UIResourcesPool mUIResourcesPool;
    private FamilyManager familyManager;
    void Awake()
    {
        Init();
    }

    private void Init()
    {
        // The mIsInit guard lets both Awake and RefreshContent call this without registering the
        // prefab or the event handlers twice.
        if (!mIsInit)
        {
            mUIResourcesPool = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance();
            ItemPrefabPathID = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, PREFAB_NUM);

            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            // Once the grid has laid out its rows, GirdCompleteHandler moves the scroll view back
            // to its start.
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

            familyManager = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance();
            // Whenever the manager reports that the history list changed, the whole list is
            // rebuilt from GetFamilyHistoryMemberList.
            familyManager.FamilyHistoryMemberListChangeEvent += HandleListChangeEvent;

            mIsInit = true;
        }
    }

      
    void OnDestroy()
    {
        if (familyManager != null)
        {
            familyManager.FamilyHistoryMemberListChangeEvent -= HandleListChangeEvent;
        }
        if (mGridExtended != null)
        {
            mGridExtended.CompleteEvent -= this.GirdCompleteHandler;
        }
        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }

    private void HandleListChangeEvent()
    {
        RefreshContent(familyManager.GetFamilyHistoryMemberList());
    }

    public void ClearContent()
    {
        // Returns every child row to the pool. The loop relies on FreePrefab taking child 0 off
        // this transform.
        while (null != transform && transform.childCount != 0)
        {
            Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// players must not be null, because its Count is read for the adapter. The list is kept by
    /// reference, and the adapter's later callbacks index it.
    /// </summary>
    public void RefreshContent(ListView<FamilyHistoryMemberInfo> players)
    {
        Init();
        ClearContent();
        mDataList = players;

        if (mScrollViewAdapter != null)
        {
            // The adapter is told the scroll view, panel and item count, then the row size, then
            // InitContent with the argument 3.
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, players.Count);

            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth, 0);
            mScrollViewAdapter.InitContent(3);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }

        mGridExtended.Reposition();
    }
        

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition(false);
    }

    /// <summary>
    /// Adapter callback that creates and fills a row. An index at or beyond the data count leaves
    /// the new row unfilled.
    /// </summary>
    private UIFamilyHistoryMemberListItem InitItem(int index)
    {
        UIFamilyHistoryMemberListItem item = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyHistoryMemberListItem>();
        if (item != null && mDataList != null && index < mDataList.Count)
        {
            item.RefreshContent(mDataList[index]);
        }
        return item;
    }

    /// <summary>
    /// Adapter callback for a blank pooled row, which is filled later through ItemRefreshContent.
    /// </summary>
    private UIFamilyHistoryMemberListItem CreateItem()
    {
        UIFamilyHistoryMemberListItem item = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyHistoryMemberListItem>();
        return item;
    }

    /// <summary>
    /// 规范方法：刷新子项内容
    /// </summary>
    /// <param name="adapterItem">刷新的Item</param>
    /// <param name="dataIndex">数据下标</param>
    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        // Rows that are not of this item type, and indexes outside the data, are ignored.
        UIFamilyHistoryMemberListItem item = adapterItem as UIFamilyHistoryMemberListItem;
        if (item != null && mDataList != null && dataIndex < mDataList.Count)
        {
            item.RefreshContent(mDataList[dataIndex]);
        }
    }

    /// <summary>
    /// Lays the grid out again without changing the data or the adapter.
    /// </summary>
    public void ResetListPosition()
    {
        if (null != mGridExtended)
        {
            mGridExtended.Reposition();
        }
    }

}
