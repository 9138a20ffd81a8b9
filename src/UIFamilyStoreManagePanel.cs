/*
 * Drives the family store management screen: a paged grid of store slots beside a list of family
 * members, where picking one member and one stored item opens the distribution panel through
 * rootControl. Init must run before the panel is first enabled, because it wires the buttons,
 * registers the two cell prefabs with UIResourcesPool and fetches the FamilyStoreManager that
 * OnEnable reads. Store syncs, distribution replies and member list changes arrive as events, and
 * each rebuilds the matching grid. Each RefreshStoreItems call sets isRefreshing, which blocks
 * page changes until the items grid reports completion in OnGridComplete; that handler also
 * updates the page label.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyStoreManagePanel : MonoBehaviour
{
    public UIFamilyStoreControl rootControl;
    public UIEventListener recordsBtnListener;
    public UIEventListener disGoodsBtnListener;
    public UIEventListener backBtnListener;

    public UIEventListener rightPageBtnListener;
    public UIEventListener leftPageBtnListener;

    public UIScrollView membersScrollView;
    public UIGridExtended memebersGrid;
    public UIGridExtended itemsGrid;
    public UIScrollView itemsScrollView;

    public UILabel pageIndexLabel;
    public UILabel storeUsePercentLabel;

    /// <summary>
    /// Pool ids returned by AddPrefab in Init; they are used to take cell instances and are
    /// released in OnDestroy.
    /// </summary>
    private int mItemPrefabID = 0;
    private int mMemberPrefabID = 0;
    public string uiStoreItemPrefabPath = "UIPrefabs/Family/Store/UIFamilyStoreItem";
    public string uiMemberOfferPrefabPath = "UIPrefabs/Family/Store/UIFamilyOfferItem";

    /// <summary>
    /// Single selection for each grid, cleared near the end of the matching refresh method.
    /// </summary>
    private UIFamilyStoreItem mCurSelStoreItem = null;
    private UIFamilyOfferItem mCurSelOfferItem = null;


    /// <summary>
    /// 1-based page number and page count, both uint. OnEnable does not reset the page number, so
    /// the screen reopens on the last page viewed.
    /// </summary>
    private uint mCurPageIndex = 1;
    private uint mCurMaxPageIndex = 1;

	/// <summary>
	/// Slots shown per page; the page count, slice offsets and per-cell slot index all derive from
	/// it.
	/// </summary>
	private static uint NumPerPage = 30;

	private FamilyStoreManager storeMgr;

	/// <summary>
	/// Set at the start of RefreshStoreItems and cleared in OnGridComplete; the page buttons ignore
	/// clicks while it is true.
	/// </summary>
	private bool isRefreshing = false;

    /// <summary>
    /// Replaces each listener's onClick rather than adding to it, and subscribes to the store and
    /// family manager events that OnDestroy later removes.
    /// </summary>
    public void Init()
    {
        recordsBtnListener.onClick = OnRecordsBtnClicked;
        disGoodsBtnListener.onClick = OnDisGoodsBtnClicked;
        backBtnListener.onClick = OnBackBtnClicked;

        rightPageBtnListener.onClick = OnRightPageCLicked;
        leftPageBtnListener.onClick = OnLeftPageClicked;

        mItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(uiStoreItemPrefabPath, 1);
        mMemberPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(uiMemberOfferPrefabPath, 1);

        itemsGrid.CompleteEvent += OnGridComplete;

        storeMgr = Singleton<FamilyStoreManager>.GetInstance();
        storeMgr.syncStoreItemsEvent += DealSyncStoreItems;
        storeMgr.disItemCallBackEvent += DealDisItemCallBack;

        Singleton<FamilyManager>.GetInstance().FamilyMemberListChangeEvent += DealMemberListChange;
    }

    void OnEnable()
    {		
		// Page count is the ceiling of CurSlotNum / 30: 60 slots give 2 pages, 65 give 65/30+1 =
		// 3, and 0 slots give 0.
		if (storeMgr.CurSlotNum % NumPerPage == 0)
		{
			mCurMaxPageIndex = storeMgr.CurSlotNum / NumPerPage;
		}
		else
		{
			mCurMaxPageIndex = storeMgr.CurSlotNum / NumPerPage + 1;
		}


        // Shown at once, then written again by OnGridComplete after the store grid rebuilds.
        pageIndexLabel.text = mCurPageIndex.ToString() + "/" + mCurMaxPageIndex.ToString();   
        RefreshMembersOfferView();
       
        RefreshStoreItems();
    }

    void DealMemberListChange()
    {
        RefreshMembersOfferView();
    }

    void DealSyncStoreItems()
    {
        RefreshStoreItems();
    }

    void DealDisItemCallBack(bool issuccess, int result, int extraParm)
    {		
        // The distribution panel is closed on every reply, before success or failure is reported.
        rootControl.ShowOrHiddenDisItemPanel(false, null, null);
        // Only success refreshes the store grid; a failure only shows a tip.
        if (issuccess)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_STORE_DIS_TIP_SUCCESS"), null, 1.5f, false);

            RefreshStoreItems();
        }
        else
        {
            // Generic failure text, replaced by the text for whichever known code result matches
            // below.
            string errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED");

            //依赖军团活动时间
            if (result == (int)PkgCS.emALLIANCE_CODE.emALLIANCE_CODE_JOIN_TIME_SHORT)
            {
                errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED_JOINTIMESHORT");
            }
            //贡献度不足提示
            if (result == (int)PkgCS.emALLIANCE_CODE.emALLIANCE_CODE_CONTRIBUTION_PERSON_NOT_ENOUGH)
            {
                // The contribution message is formatted with a configured constant value.
                uint constantAddidValue = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(PkgCS.CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_FAMILY_CONTRIBUTION_BUILD);
                errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED_CONTRIBUTION", constantAddidValue);
            }
            //每日上限到达
            if (result == (int)PkgCS.emALLIANCE_CODE.emALLIANCE_CODE_DAILY_LIMIT)
            {
                // A positive extraParm is shown as a number in the limit text; zero or a negative
                // value falls back to the text without a number.
                if (extraParm <= 0)
                {
                    errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED_TODAYLIMIT");
                }
                else
                {
                    errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED_TODAYLIMIT_NUM", extraParm);
                }
                
            }
            if (result == (int)PkgCS.emALLIANCE_CODE.emALLIANCE_CODE_MAINTAIN)
            {
                errModeName = Localization.instance.Get("FAMILY_STORE_DIS_TIP_FAILED_MAINTAIN");
            }

            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(errModeName, null, 1.5f, false);
        }
    }

    void OnRecordsBtnClicked(GameObject obj)
    {
        rootControl.ShowOrHiddenRecordsPanel(true);
    }

    void OnDisGoodsBtnClicked(GameObject obj)
    {
        // Checks run in order: family popularity, then a chosen member, then a chosen item. The
        // first failing check shows its message and stops, and the distribution panel opens with
        // the bound item and member only when all three pass.
        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"), null, 1.5f, false);

            return;
        }

        if (mCurSelOfferItem == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_STORE_TIP_SEL_MEMBER"));
            return;
        }
        if (mCurSelStoreItem == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_STORE_TIP_SEL_ITEMS"));
            return;
        }

        rootControl.ShowOrHiddenDisItemPanel(true, mCurSelStoreItem.BindedItem,mCurSelOfferItem.BindedMemberInfo);
    }

    void OnBackBtnClicked(GameObject obj)
    {
        rootControl.SwitchToMainPanel();
    }

    public void RefreshMembersOfferView()
    {
        if (memebersGrid == null)
        {
            return;
        }

        // Cells go back to the pool one at a time from index 0. The loop ends only because
        // FreePrefab takes each object out from under the grid; otherwise childCount would never
        // fall.
        while (memebersGrid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(memebersGrid.transform.GetChild(0).gameObject);
        }
        ListView<FamilyMemberInfo> members = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        int count = members.Count;
        for (int i = 0; i < count; i++)
        {
            //创建格子；
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mMemberPrefabID, memebersGrid.transform, true, true, true, true);
            // Cells are set up only when the scroll view is assigned; otherwise they are created
            // but left without member data or a click handler.
            if (membersScrollView != null && null != go)
            {
                UIDragScrollView uids = go.GetComponent<UIDragScrollView>();
                if (null != uids)
                {
                    uids.scrollView = membersScrollView;
                }
                UIFamilyOfferItem offerItem = go.GetComponent<UIFamilyOfferItem>();
                if (null != offerItem)
                {
                    offerItem.InitWithMember(members[i]);
                    offerItem.clickedEvent += OnOfferItemClicked;
                    offerItem.Selected = false;
                }
            }
        }
        mCurSelOfferItem = null;       
        memebersGrid.Reposition();
    }

    /// <summary>
    /// Keeps one selected member: the previous one is deselected first, and clicking the same
    /// member again leaves it selected.
    /// </summary>
    void OnOfferItemClicked(UIFamilyOfferItem item)
    {
        if (mCurSelOfferItem == null)
        {
            mCurSelOfferItem = item;
            mCurSelOfferItem.Selected = true;
        }
        else
        {
            mCurSelOfferItem.Selected = false;
            mCurSelOfferItem = item;
            mCurSelOfferItem.Selected = true;
        }
    }

    void OnRightPageCLicked(GameObject obj)
    {
        if (isRefreshing)
        {
            return;
        }
        // Clamped to the last page, so clicking right on the last page just rebuilds the same
        // page.
        mCurPageIndex++;
        if (mCurPageIndex > mCurMaxPageIndex)
        {
            mCurPageIndex = mCurMaxPageIndex;
        }
        RefreshStoreItems();
    }

    void OnLeftPageClicked(GameObject obj)
    {
        if (isRefreshing)
        {
            return;
        }
        // The page number is unsigned, so going left from page 1 yields 0, which the check below
        // turns back into 1.
        mCurPageIndex--;
        if (mCurPageIndex <= 0)
        {
            mCurPageIndex = 1;
        }
        RefreshStoreItems();
    }

    void RefreshCurItemsPageIndex()
    {
        pageIndexLabel.text = mCurPageIndex.ToString() + "/" + mCurMaxPageIndex.ToString();   
    }

    /// <summary>
    /// Rebuilds the current page of store slots: one cell per slot on the page, with the first
    /// cells bound to stored items, later cells empty, and cells past the temporary slot count
    /// locked.
    /// </summary>
    public void RefreshStoreItems()
    {
        isRefreshing = true;
        while (itemsGrid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(itemsGrid.transform.GetChild(0).gameObject);
        }


        // With no slots the grid is left empty, and the usage label and selection are not touched.
        if (storeMgr.CurSlotNum <= 0)
        {
            return;
        }

        // startIndex is the global index of the page's first slot, so page 3 starts at (3-1)*30 =
        // 60; maxIndex is that page's last index, 89.
        int startIndex = ((int)mCurPageIndex - 1)*(int)(NumPerPage);
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        int maxIndex = (int)(NumPerPage * mCurPageIndex) - 1;

        // lineNum is how many slot cells this page shows: 30, or the remainder on a short last
        // page. For example, 65 slots on page 3 give 65-60 = 5.
        int lineNum = (int)NumPerPage;
        int endIndex = (int)(NumPerPage * mCurPageIndex);
        if (storeMgr.CurSlotNum < endIndex)
        {
            lineNum = (int)storeMgr.CurSlotNum - (int)(NumPerPage)* ((int)mCurPageIndex-1);
        }
        // tempIndex follows the global slot index of each cell, and cells beyond CurTempSlotNum-1
        // are locked. For example, with CurTempSlotNum 40, page 2 unlocks the cells for slots 30
        // to 39 and locks the rest.
        int tempIndex = startIndex;
        int maxTempIndex = (int)storeMgr.CurTempSlotNum - 1;
        ListView<FamilyStoreItem> canUseStoreItems = storeMgr.StoreItems;
        // realItemNum is how many stored items fall on this page: 30 by default, or Count -
        // startIndex when the items end inside the page, so 40 items on page 2 give 10. When the
        // items end before the page starts, the last check makes it negative (20 items on page 2
        // give -10). That still binds nothing, because only a positive count fetches a range.
        int realItemNum = (int)NumPerPage;
        if (canUseStoreItems.Count <= 0)
        {
            realItemNum = 0;
        }
        if (canUseStoreItems.Count-1 < startIndex)
        {
            realItemNum = 0;
        }
        if (canUseStoreItems.Count - 1 < maxIndex)
        {
            realItemNum = canUseStoreItems.Count - startIndex;
        }
        
        ListView<FamilyStoreItem> realDataItems = null;
        if (realItemNum > 0)
        {
            realDataItems = LinqS.GetRange<FamilyStoreItem>(canUseStoreItems, startIndex, realItemNum);
        }        
        for (int i = 0; i < lineNum; i++)
        {
            //创建格子；
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mItemPrefabID, itemsGrid.transform, true, true, true, true);
            if (null != itemsScrollView && null != go)
            {
                UIDragScrollView uids = go.GetComponent<UIDragScrollView>();
                if (null != uids)
                {
                    uids.scrollView = itemsScrollView;
                }
                UIFamilyStoreItem item = go.GetComponent<UIFamilyStoreItem>();
                if (item != null)
                {
                    // Handlers are removed before any are added, so a reused pooled cell is not
                    // left with a second subscription from an earlier page. Empty cells keep no
                    // handler, so they ignore clicks and long presses.
                    item.clicked -= OnStoreItemClicked;
                    item.longPressEvent -= OnUIStoreItemLongPress;
                    if (i < realItemNum)
                    {
                        item.BindedItem = (realDataItems!=null ? realDataItems[i] : null);
                        item.Selected = false;

                        item.clicked += OnStoreItemClicked;

						item.longPressEvent += OnUIStoreItemLongPress;
                    }
                    else
                    {
                        item.BindedItem = null;
                        item.Selected = false;
                    }
                    if (tempIndex > maxTempIndex)
                    {
                        item.Locked = true;
                    }
                    else
                    {
                        item.Locked = false;
                    }
                }
            }
            tempIndex = tempIndex + 1;
        }
        // The old selection may point at a cell that was just rebound, so it is dropped.
        mCurSelStoreItem = null;
        //显示使用情况，
        storeUsePercentLabel.text = canUseStoreItems.Count.ToString() + "/" + storeMgr.CurSlotNum.ToString();
        itemsGrid.Reposition();
    }

    /// <summary>
    /// Runs when the items grid raises CompleteEvent: it reopens the page buttons, scrolls the view
    /// back to the start and updates the page label.
    /// </summary>
    void OnGridComplete()
    {
        isRefreshing = false;
        itemsScrollView.ResetPosition(true);
        RefreshCurItemsPageIndex();
    }

    /// <summary>
    /// Same single-selection rule as the member cells.
    /// </summary>
    void OnStoreItemClicked(UIFamilyStoreItem item)
    {
        if (mCurSelStoreItem == null)
        {
            mCurSelStoreItem = item;
            mCurSelStoreItem.Selected = true;
        }
        else
        {
            mCurSelStoreItem.Selected = false;
            mCurSelStoreItem = item;
            mCurSelStoreItem.Selected = true;
		}
    }

	/// <summary>
	/// A press shows the item tip 110 units above the cell, with the bound goods and its count; a
	/// release hides the tip. Only cells bound to an item get this handler.
	/// </summary>
	void OnUIStoreItemLongPress (bool isPress,UIFamilyStoreItem uiitem)
	{
		if (isPress){
			MonoSingleton<UICommonManager>.GetInstance().itemTipsControl.RefreshItemForFamilyStoreItem(uiitem.BindedItem.BindGoods, uiitem.gameObject.transform,new Vector3 (0,110,0),(uint)uiitem.BindedItem.ItemNum);
		}
		else
			MonoSingleton<UICommonManager>.GetInstance().itemTipsControl.controlEnabled = false;

	}


    /// <summary>
    /// Releases both pooled prefabs and unsubscribes from the singleton managers, which would
    /// otherwise keep calling into this destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(mItemPrefabID);
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(mMemberPrefabID);

        storeMgr.syncStoreItemsEvent -= DealSyncStoreItems;
        storeMgr.disItemCallBackEvent -= DealDisItemCallBack;

        Singleton<FamilyManager>.GetInstance().FamilyMemberListChangeEvent -= DealMemberListChange;

        membersScrollView = null;
        memebersGrid = null;
        itemsGrid = null;
        itemsScrollView = null;

        pageIndexLabel = null;
        storeUsePercentLabel = null;
    }
}
