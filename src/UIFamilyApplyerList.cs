/*
 * Shows the players who applied to join the family in a scrolling NGUI list that rebuilds itself
 * from the family manager. Awake runs Init, which registers the row prefab with the shared pool,
 * hooks the ScrollViewAdapter callbacks and subscribes to the manager's apply-list change event.
 * Each change fetches the current list and rebuilds the rows. The adapter creates and fills rows
 * through callbacks that index the stored list, and OnDestroy undoes the subscriptions and clears
 * the pooled prefab.
 */
using Assets.Scripts.Common;
using System;
using UnityEngine;

[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
public class UIFamilyApplyerList : MonoBehaviour
{
    private string itemPrefabPath = "UIPrefabs/Family/FamilyApplyerListItem";
    private const int PREFAB_NUM = 1;
    private int ItemPrefabPathID = 0;
    /// <summary>
    /// Row size passed to the adapter as height then width, 868 by 50.
    /// </summary>
    private int itemWidth = 868;
    private int itemHeight = 50;

    UIScrollView mScrollView = null;
    UIGridExtended mGridExtended = null;

    bool mIsInit = false;
    UIPanel mPanel = null;
    private ScrollViewAdapter mScrollViewAdapter = null;
    /// <summary>
    /// Set in RefreshContent before the adapter builds rows, since InitItem and ItemRefreshContent
    /// index into it.
    /// </summary>
    private ListView<FamilyApplyerInfo> mDataList;

    private UIResourcesPool mUIResourcesPool = null;

    private FamilyManager familyManager;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// mIsInit makes repeated calls harmless. RefreshContent calls it too, so the components are
    /// set even if RefreshContent is called first.
    /// </summary>
    void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();
            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, PREFAB_NUM);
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

            familyManager = FamilyManager.GetInstance();
            familyManager.FamilyApplyListChangeEvent += HandleFamilyApplyListChangeEvent;
            mIsInit = true;
        }
    }

    /// <summary>
    /// Undoes what Init set up; the null checks cover the case where Init never ran.
    /// </summary>
    void OnDestroy()
    {
        if (familyManager != null)
        {
            familyManager.FamilyApplyListChangeEvent -= HandleFamilyApplyListChangeEvent;
        }

        if (mGridExtended != null)
        {
            mGridExtended.CompleteEvent -= GirdCompleteHandler;
        }

        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }

    /// <summary>
    /// Rebuilds from the manager's full list on every change, not just the changed entries.
    /// </summary>
    private void HandleFamilyApplyListChangeEvent()
    {
        RefreshContent(familyManager.GetFamilyApplyerList());
    }

    /// <summary>
    /// Returns every row to the pool. The loop ends only if FreePrefab takes the child out of this
    /// transform, since child 0 is freed on each pass.
    /// </summary>
    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// The order matters: old rows are freed, the data is stored, the adapter gets the count and
    /// rebuilds, and the grid is repositioned last so its completion event resets the scroll view.
    /// players must not be null.
    /// </summary>
    public void RefreshContent(ListView<FamilyApplyerInfo> players)
    {
        Init();
        ClearContent();
        mDataList = players;
        if (mScrollViewAdapter != null)
        {
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, players.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent();

        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }
        mGridExtended.Reposition();
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Adapter callback that creates a pooled row under this transform and fills it from mDataList
    /// at index.
    /// </summary>
    private UIFamilyApplyerListItem InitItem(int index)
    {
        UIFamilyApplyerListItem familyItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true, true, true, true).GetComponent<UIFamilyApplyerListItem>();
        familyItem.RefreshContent(mDataList[index]);
        return familyItem;
    }

    /// <summary>
    /// Takes an empty pooled row; the adapter fills it later through ItemRefreshContent.
    /// </summary>
    private UIFamilyApplyerListItem CreateItem()
    {
        UIFamilyApplyerListItem familyItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true, true, true, true).GetComponent<UIFamilyApplyerListItem>();
        return familyItem;
    }

    /// <summary>
    /// Refills a reused row with the applicant at dataIndex; rows of another type are skipped.
    /// </summary>
    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyApplyerListItem familyItem = adapterItem as UIFamilyApplyerListItem;
        if (familyItem != null)
        {
            familyItem.RefreshContent(mDataList[dataIndex]);
        }
    }

    public void ResetListPosition()
    {
        if (null != mGridExtended)
        {
            mGridExtended.Reposition();
        }
    }
}
