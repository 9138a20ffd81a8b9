/*
 * Shows families that are still being created in a scrolling NGUI list, and updates that list when
 * the player's applications succeed. RefreshContent first runs the one-time Init, which registers
 * the row prefab with the shared pool and hooks the ScrollViewAdapter callbacks. It then frees the
 * existing rows, stores the data and has the adapter rebuild the rows. The callbacks read that
 * stored list by index. When the family manager reports a successful join application, the
 * matching entries are changed locally and the list is rebuilt.
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UICreatingFamilyList : MonoBehaviour
{
    private string itemPrefabPath ="UIPrefabs/Family/CreatingFamilyListItem";
    private const int PREFAB_NUM = 1;
    private int ItemPrefabPathID = 0;
    /// <summary>
    /// Row size handed to the adapter in RefreshContent as height then width, so rows are laid out
    /// at 864 by 50.
    /// </summary>
    private int itemWidth = 864;
    private int itemHeight = 50;

    private UIScrollView mScrollView = null;
    private UIGridExtended mGridExtended = null;

    private bool mIsInit = false;
    private UIPanel mPanel = null;
    private ScrollViewAdapter mScrollViewAdapter = null;
    /// <summary>
    /// Data shared with the adapter callbacks: InitItem and ItemRefreshContent index into it, so it
    /// must be set before InitContent runs.
    /// </summary>
    private ListView<CreatingFamilyInfo> mInfoList;
    private UIResourcesPool mUIResourcesPool = null;

    /// <summary>
    /// The subscription follows the enabled state, so applications accepted while the object is
    /// disabled do not touch the list.
    /// </summary>
    private void OnEnable()
    {
        FamilyManager.GetInstance().ApplyJoinCreatingFamilySucess += HandleApplyJoinFamilySucess;
    }

    private void OnDisable()
    {
        FamilyManager.GetInstance().ApplyJoinCreatingFamilySucess -= HandleApplyJoinFamilySucess;
    }

    /// <summary>
    /// The body runs only once, guarded by mIsInit, and RefreshContent calls it, so no separate
    /// setup call is needed. Without a ScrollViewAdapter the callbacks stay unhooked, and
    /// RefreshContent only logs an error before repositioning.
    /// </summary>
    public void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();
            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, PREFAB_NUM);
            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();

            // After the grid finishes its layout, the scroll view is reset to its start.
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
    /// Returns every row to the pool. The loop ends only if FreePrefab takes the child out of this
    /// transform; a child left in place would be picked as child 0 again on every pass.
    /// </summary>
    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    public void RefreshContent(ListView<CreatingFamilyInfo> infos)
    {
        Init();
        // Old rows are freed before the adapter creates new ones, so rows built for the previous
        // data do not stay under the grid.
        ClearContent();
        mInfoList = infos;
        if (mScrollViewAdapter != null)
        {
            // The count tells the adapter how many data rows exist; infos must not be null, since
            // Count is read here.
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, infos.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent();
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }
        // Reposition lays the grid out again, and its CompleteEvent then resets the scroll
        // position through GirdCompleteHandler.
        mGridExtended.Reposition();
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Adapter callback for a fresh row: takes an instance from the pool under this transform and
    /// fills it from mInfoList at index.
    /// </summary>
    private UICreatingFamilyListItem InitItem(int index)
    {
        UICreatingFamilyListItem creatingItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true, true, true, true).GetComponent<UICreatingFamilyListItem>();
        creatingItem.RefreshContent(mInfoList[index]);
        return creatingItem;
    }

    /// <summary>
    /// Adapter callback that only takes a pooled row; its content is filled later through
    /// ItemRefreshContent.
    /// </summary>
    private UICreatingFamilyListItem CreateItem()
    {
        UICreatingFamilyListItem creatingItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform, true, true, true, true).GetComponent<UICreatingFamilyListItem>();
        return creatingItem;
    }

    /// <summary>
    /// Adapter callback for reused rows; an item of another type is ignored.
    /// </summary>
    private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UICreatingFamilyListItem familyItem = adapterItem as UICreatingFamilyListItem;
        if (familyItem != null)
        {
            familyItem.RefreshContent(mInfoList[dataIndex]);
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
    /// Nothing here calls this, so the owner must. It unhooks the grid event and clears the pooled
    /// prefab. mGridExtended is read without a null check, so Init must have run first.
    /// </summary>
    public void OnDispose()
    {
         mGridExtended.CompleteEvent -= GirdCompleteHandler;
        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }

    /// <summary>
    /// Every entry with the given id is marked as applied and its sign count is raised, e.g. 3/5
    /// becomes 4/5. The whole list is then rebuilt so the row shows the applied status.
    /// </summary>
    private void HandleApplyJoinFamilySucess(UInt64 familyId)
    {
        if (mInfoList != null)
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                if (mInfoList[i].familyId == familyId)
                {
                    mInfoList[i].aplyStatus = (byte)PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_APPLY;
                    mInfoList[i].signCount++;
                }
            }
            RefreshContent(mInfoList);
        }
    }
}
