/*
 * Scrolling list of family members. Init runs once and is repeated harmlessly by RefreshContent.
 * It registers the item prefab with the shared resource pool and hooks the ScrollViewAdapter
 * callbacks, so the adapter creates and refills rows through InitItem, CreateItem and
 * ItemRefreshContent. RefreshContent frees the old rows, keeps the member list and sizes the
 * adapter to it. Clicking a row, or calling SelectOneMemeber, writes that member's role id to
 * FamilyManager.selectRoleID.
 */
using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyMemberList : MonoBehaviour
{
    const int PREFAB_NUM = 1;

    String itemPrefabPath = "UIPrefabs/Family/FamilyMemberListItem";
    int ItemPrefabPathID;

    /// <summary>
    /// Row cell size, passed to the adapter as height then width.
    /// </summary>
    int itemWidth = 538;

    int itemHeight = 50;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;
    bool mIsInit = false;
    UIPanel mPanel;
    ScrollViewAdapter mScrollViewAdapter;
    ListView<FamilyMemberInfo> mBriefInfoList;

    UIResourcesPool mUIResourcesPool;

    public void Init()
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
            if(null != mScrollViewAdapter)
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
        // The loop ends only if FreePrefab detaches child 0 from this transform each pass;
        // otherwise childCount never falls.
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    public void RefreshContent(ListView<FamilyMemberInfo> players)
    {
        Init();
        ClearContent();

        // Kept by reference for the adapter callbacks, which index into it later.
        mBriefInfoList = players;

        // 根据item可视区域动态刷新item
        if (null != mScrollViewAdapter)
        {
            // players must not be null, because its Count sizes the adapter.
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, players.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent(3);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }


        if (null != mGridExtended)
        {
            mGridExtended.Reposition();
        }
    }

    /// <summary>
    /// Runs when the grid finishes positioning rows and snaps the scroll view back to its start.
    /// </summary>
    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    UIFamilyMemberListItem InitItem(int index)
    {
        UIFamilyMemberListItem itemScript = CreateItem();
        if (null == itemScript)
        {
            return null;
        }
        itemScript.RefreshContent(mBriefInfoList[index]);
        return itemScript;
    }

    UIFamilyMemberListItem CreateItem()
    {
        UIFamilyMemberListItem itemScript = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyMemberListItem>();
        
        // Clicks are routed to this list rather than to the row. The drag component is pointed at
        // this scroll view, so dragging a row scrolls the list.
        UIEventListener.Get(itemScript.gameObject).onClick = MemberItemClickHandler;
        itemScript.gameObject.GetComponent<UIDragScrollView>().scrollView = mScrollView;
        return itemScript;
    }

    private void MemberItemClickHandler(GameObject obj)
    {
        UIFamilyMemberListItem itemScript = obj.GetComponent<UIFamilyMemberListItem>();
        Singleton<FamilyManager>.GetInstance().selectRoleID = itemScript.info.roleId;
    }

    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyMemberListItem itemScript = adapterItem as UIFamilyMemberListItem;
        // A recycled row is refilled only for an in-range, non-null entry; otherwise it keeps its
        // previous content.
        if (null != itemScript && null != mBriefInfoList && dataIndex < mBriefInfoList.Count && null != mBriefInfoList[dataIndex])
        {
            itemScript.RefreshContent(mBriefInfoList[dataIndex]);
        }
    }

    void OnDestroy()
    {
        if (null != mGridExtended)
        {
            mGridExtended.CompleteEvent -= GirdCompleteHandler;
        }

        // mUIResourcesPool is set only in Init, so nothing is cleared if the list was never
        // initialised.
        if (null != mUIResourcesPool)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }

    public void SelectOneMemeber()
    {
        // Selects the member held by the first entry of the adapter's itemsList. Nothing happens
        // when no rows exist.
        if (null != mScrollViewAdapter && null != mScrollViewAdapter.itemsList && mScrollViewAdapter.itemsList.Count > 0)
        {
            ScrollViewAdapterItemBase adapterItem = mScrollViewAdapter.itemsList[0];
            UIFamilyMemberListItem itemScript = adapterItem as UIFamilyMemberListItem;
            
            Singleton<FamilyManager>.GetInstance().selectRoleID = itemScript.info.roleId;
        }
    }
}
