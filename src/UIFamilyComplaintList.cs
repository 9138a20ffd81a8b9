/*
 * Shows the family complaint list in a scroll view built from pooled copies of one item prefab,
 * and lets each row ask for the details of its complaint. Init runs from Awake and again at the
 * start of every refresh. It registers the prefab with UIResourcesPool once and hooks the grid,
 * the ScrollViewAdapter callbacks and FamilyManager's list-change event, so a change in the
 * manager's list redraws the view without further calls. RefreshContent frees the current rows,
 * stores the new list and hands its count to the adapter. The adapter then calls InitItem,
 * CreateItem and ItemRefreshContent to build and rebind rows from that stored list.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Common;
using Assets.Scripts;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyComplaintList : MonoBehaviour
{
    private const int PREFAB_NUM = 1;

    String itemPrefabPath = "UIPrefabs/Family/FamilyComplaintListItem";
    /// <summary>
    /// Row size handed to the adapter; InitItemScale takes the height first, then the width.
    /// </summary>
    int itemWidth = 868;
    int itemHeight = 50;
    
    /// <summary>
    /// Pool id returned by AddPrefab; every instance request and the final Clear in OnDestroy use
    /// it.
    /// </summary>
    int ItemPrefabPathID;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;

    bool mIsInit = false;
    UIPanel mPanel =null;
    ScrollViewAdapter mScrollViewAdapter = null;

    ListView<FamilyComplaintInfo> mDataList = null;

    UIResourcesPool mUIResourcesPool;
    FamilyManager familyManager;
    protected void Awake()
    {
        Init();
        
    }


    void Init()
    {
        // RefreshContent calls Init again each time, so this guard keeps the pool registration and
        // every event subscription to a single run.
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
            familyManager = Singleton<FamilyManager>.GetInstance();
            familyManager.FamilyComplaintListChangeEvent += HandleListChangeEvent;

            mIsInit = true;
        }
    }

    /// <summary>
    /// Undoes the subscriptions made in Init and releases the pooled prefab; the null checks cover
    /// fields that Init never set.
    /// </summary>
    void OnDestroy()
    {
        if (null != familyManager)
        {
            familyManager.FamilyComplaintListChangeEvent -= HandleListChangeEvent;
        }
        if (null != mGridExtended)
        {
            mGridExtended.CompleteEvent -= GirdCompleteHandler;
        }
        if (null != mUIResourcesPool)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }


    void HandleListChangeEvent()
    {
        RefreshContent(familyManager.GetFamilyComplaintList());
    }

    
    public void ClearContent()
    {
        // FreePrefab is given child 0 on each pass, so the loop ends only once freeing a row also
        // detaches it from this transform.
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }

    
    }

    public void RefreshContent(ListView<FamilyComplaintInfo> players)
    {
        Init();

        // Rows from the previous list go back to the pool before the adapter builds new ones; a
        // null players list throws at players.Count below.
        ClearContent();

        mDataList = players;
        if (mScrollViewAdapter != null)
        {
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, (int)players.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent(ScrollViewAdapter.DataSizeType.eLarge);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }

        // When layout finishes, the grid raises CompleteEvent, and GirdCompleteHandler then resets
        // the scroll view's position.
        mGridExtended.Reposition();
    }

    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }


    /// <summary>
    /// Adapter itemInit callback: takes a pooled row parented under this list and binds the entry
    /// at index in the stored list; an index outside the list throws.
    /// </summary>
    UIFamilyComplaintListItem InitItem(int index)
    {
        UIFamilyComplaintListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyComplaintListItem>();
        item.RefreshContent(mDataList[index]);
        return item;
    }

    UIFamilyComplaintListItem CreateItem()
    {
        UIFamilyComplaintListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyComplaintListItem>();
        return item;
    }

    /// <summary>
    /// Adapter refreshContent callback for rows it reuses; a row of another item type fails the
    /// cast and is left untouched.
    /// </summary>
    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyComplaintListItem item = adapterItem as UIFamilyComplaintListItem;
        if (item != null)
        {
            item.RefreshContent(mDataList[dataIndex]);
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



public class UIFamilyComplaintListItem : ScrollViewAdapterItemBase
{

    public UILabel familyName;
    public UILabel ownerName;
    public UILabel complaintName;
    public UILabel contruibute;
    public UILabel time;
    public UIEventListener checkBtn;

    FamilyComplaintInfo complaintInfo;
	// Use this for initialization

    protected void Awake()
    {
        if (checkBtn != null)
        {
            checkBtn.onClick = onCheckClick;
        }
    }

    /// <summary>
    /// Keeps the info for the check button, then fills the labels; contribute is shown as a plain
    /// number and time is formatted by StringHelper.GetFormatDate.
    /// </summary>
    public void RefreshContent(FamilyComplaintInfo item)
    {
        complaintInfo = item;
        familyName.text = item.familyName;
        ownerName.text = item.ownerName;
        complaintName.text = item.complainterName;
        contruibute.text = item.contribute.ToString();
        time.text = StringHelper.GetFormatDate(item.time);
    }

    /// <summary>
    /// Asks FamilyManager for the details of the last bound complaint, keyed by family id, role id
    /// and time, so RefreshContent must have run before any click.
    /// </summary>
    void onCheckClick(GameObject obj)
    {
        Singleton<FamilyManager>.GetInstance().RequestComplaintDetail(complaintInfo.familyId, complaintInfo.roleId,
            complaintInfo.time);
    }

}
