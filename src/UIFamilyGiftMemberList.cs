/*
 * Lists family members so the player can pick who a gift goes to; the picks are stored in
 * FamilyMapManager, not in the rows. Init registers the pooled row prefab and hooks the grid and
 * the ScrollViewAdapter once. RefreshContent frees the old rows, stores the members and hands
 * their count to the adapter, whose callbacks create and rebind rows. Every row is wired to this
 * scroll view for dragging. Each row reads its selected state from FamilyMapManager when bound,
 * and its button toggles that state, refusing a new pick once the manager reports no more are
 * selectable.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Common;
using Assets.Scripts;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyGiftMemberList : MonoBehaviour
{
    private const int PREFAB_NUM = 1;

    String itemPrefabPath = "UIPrefabs/Family/FamilyGiftMemberListItem";
    int itemWidth = 774;
    int itemHeight = 50;
    
    int ItemPrefabPathID;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;

    bool mIsInit = false;
    UIPanel mPanel =null;
    ScrollViewAdapter mScrollViewAdapter = null;

    ListView<FamilyMemberInfo> mBriefInfoList = null;

    UIResourcesPool mUIResourcesPool;

    /// <summary>
    /// RefreshContent calls this and may be the first caller; the flag keeps the prefab
    /// registration and event hooks to a single run.
    /// </summary>
    public void Init()
    {
        if (!mIsInit)
        {

            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();

            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath,PREFAB_NUM);
           
            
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
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    public void RefreshContent(ListView<FamilyMemberInfo> players)
    {
        Init();

        ClearContent();

        mBriefInfoList = players;
        if (mScrollViewAdapter != null)
        {
            // A null players list throws here; an empty one gives the adapter a count of zero.
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, (int)players.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent(ScrollViewAdapter.DataSizeType.eLarge);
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

    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }


    /// <summary>
    /// Reuses CreateItem so that indexed rows get the same drag wiring; an index outside the list
    /// throws.
    /// </summary>
    UIFamilyGiftMemberListItem InitItem(int index)
    {
        UIFamilyGiftMemberListItem item = CreateItem();
        item.RefreshContent(mBriefInfoList[index]);
        return item;
    }

    UIFamilyGiftMemberListItem CreateItem()
    {
        UIFamilyGiftMemberListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyGiftMemberListItem>();
        // Points the row's UIDragScrollView at this list so that dragging on a row scrolls the
        // list; the prefab is expected to carry that component.
        if (item != null && mScrollView !=null)
        {
            item.GetComponent<UIDragScrollView>().scrollView = mScrollView;
        }
        return item;
    }

    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyGiftMemberListItem item = adapterItem as UIFamilyGiftMemberListItem;
        // Skips indices past the end and null entries, so those rows keep showing their previous
        // member.
        if (item != null && mBriefInfoList != null && dataIndex < mBriefInfoList.Count && mBriefInfoList[dataIndex]!=null)
        {
            item.RefreshContent(mBriefInfoList[dataIndex]);
        }
    }

    /// <summary>
    /// Releases the pooled prefab and the grid hook when the list object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (null != mGridExtended)
        {
            mGridExtended.CompleteEvent -= GirdCompleteHandler;
        }
        if (null != mUIResourcesPool)
        { 
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }
}



public class UIFamilyGiftMemberListItem : ScrollViewAdapterItemBase
{

    public UILabel roleNameLbl;
    public UILabel levelLbl;
    public UILabel positionLbl;
    public UILabel toatalcontribute;
    public UILabel online;
    public UIEventListener selectBtn;
    public GameObject selectedSprite;
    FamilyMemberInfo _member;


    protected void Awake()
    {
        selectBtn.onClick = OnChecked;
    }

    public void RefreshContent(FamilyMemberInfo item)
    {

        _member = item;
        levelLbl.text =item.level.ToString();
        roleNameLbl.text = item.roleName;
        
        if (toatalcontribute != null)
        {
            toatalcontribute.text = StringHelper.convertBigNum((long)item.historyTotalContribute);
        }
        if (positionLbl != null)
        {
            positionLbl.text = FamilyManager.GetPositionString(item.position);
        }
        
        // Online members show the text of the key FAMILY_ISONLINE_1; all others show their last
        // login date.
        if (item.isOnline == 1)
        {
            if (online != null)
            {
                
                online.text = Localization.instance.Get("FAMILY_ISONLINE_" + item.isOnline);

            }
        }
        else
        {
            string strTime = StringHelper.GetFormatDate((double)item.lastLoginTime);
            if (online != null)
            {
                online.text = strTime;
            }
        }
        // Selection is read from FamilyMapManager on every bind, so a pooled row reused for
        // another member shows that member's state, not the previous one.
        bool status=MonoSingleton<FamilyMapManager>.GetInstance().IsGiftMemberSelected(_member);
        selectedSprite.SetActive(status);
    }
    void OnChecked(GameObject obj)
    {
        // The sprite's active state sets the direction of the toggle, and the manager is updated
        // in step with it.
        if (!selectedSprite.activeSelf)
        {
            if(MonoSingleton<FamilyMapManager>.GetInstance().IsGiftMemberSelectable())
            {
                selectedSprite.SetActive(true);
                MonoSingleton<FamilyMapManager>.GetInstance().SetGiftMemberToggle(_member,true);
            }
            else
            {
                // When the manager refuses more picks, the row stays unselected and a bubble tip
                // is shown instead.
                string content = Localization.instance.Get("FAMILY_GIFT_INVITE_COUNT_REACH_MAX", new object[] {30});
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(content, null);

            }
 
        }
        else
        {
            selectedSprite.SetActive(false);
            MonoSingleton<FamilyMapManager>.GetInstance().SetGiftMemberToggle(_member, false);
  
        }
    }

}
