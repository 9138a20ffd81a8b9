/*
 * Main store page. It shows the family store's slots 30 per page in a pooled grid, with page
 * buttons, a used/total label, and a level tip when the store is not active. Init wires the
 * buttons, registers the slot prefab, subscribes to the store manager and requests store info. The
 * info reply updates the page count and requests the items, and the items reply rebuilds the grid.
 * isRefreshing stays set from the start of a rebuild until the grid's completion event, which also
 * resets the scroll position and the page label.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyStoreMainPanel : MonoBehaviour {

    public UIFamilyStoreControl rootControl;
    //label
    public UILabel manageOrRecordLabel;

    public UILabel pageIndexLabel;

    public UILabel storeUsePercentLabel;

    public UILabel tempLevelTipGO;

    public UIGridExtended itemsGrid;

    public UIScrollView itemsScrollView;

    public string uiStoreItemPrefabPath = "UIPrefabs/Family/Store/UIFamilyStoreItem";

    // event
    public UIEventListener manageOrRecordEventListener;

    public UIEventListener backBtnListener;

    public UIEventListener rightPageBtnListener;

    public UIEventListener leftPageBtnListener;

    private int mUIStoreItemPrefabID;

    //data
    private FamilyStoreManager storeMgr;

    /// <summary>
    /// 1-based page index; the page buttons keep it between 1 and mCurMaxPageIndex.
    /// </summary>
    private uint mCurPageIndex = 1;
    private uint mCurMaxPageIndex = 1;

    //每页显示的数量
    private static uint NumPerPage = 30;

    // Use this for initialization
    public void Init ()
    {
        manageOrRecordEventListener.onClick = OnManageOrRecordBtnClicked;
        backBtnListener.onClick = OnBackBtnClicked;
        itemsGrid.CompleteEvent += OnItemsGridComplete;
        rightPageBtnListener.onClick = OnRightPageCLicked;
        leftPageBtnListener.onClick = OnLeftPageClicked;

        mUIStoreItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(uiStoreItemPrefabPath);

        storeMgr = FamilyStoreManager.GetInstance();
        // Non-owners get a button that opens the records panel, and owners get one that switches
        // to the manage panel, matching OnManageOrRecordBtnClicked.
        if (!storeMgr.IsFamilyOwner())
        {
            manageOrRecordLabel.text = Localization.instance.Get("FAMILY_STORE_LOOK_RECORD");
        }
        else
        {
            manageOrRecordLabel.text = Localization.instance.Get("FAMILY_STORE_DISITEM");
        }
        // Both handlers are attached before SyncStoreInfo is called, so the reply to that request
        // reaches them.
        storeMgr.syncStoreInfoEvent += new UnityEngine.Events.UnityAction(DealSyncStoreInfo);
        storeMgr.syncStoreItemsEvent += new UnityEngine.Events.UnityAction(DealSyncSoreItems);
        FamilyStoreManager.GetInstance().SyncStoreInfo();
    }

    private void OnEnable()
    {
        // Coming back to this panel, for example after the manage panel, rebuilds the current page
        // unless a rebuild is still waiting for the grid.
        if (!isRefreshing)
        {
            RefreshStoreItems();
        }
    }

    #region  DEALEVENT
    void DealSyncStoreInfo()
    {
        RefreshStoreInfo();
        // Items are requested only after the info reply, which chains the two syncs: info, then
        // items, then the grid rebuild.
        FamilyStoreManager.GetInstance().SyncStoreItems();
    }

    void DealSyncSoreItems()
    {
        RefreshStoreItems();
    }

    #endregion

    #region UIEVENT

    private void OnManageOrRecordBtnClicked(GameObject obj)
    {
        if(!storeMgr.IsFamilyOwner())
        {
            rootControl.ShowOrHiddenRecordsPanel(true);
        }
        else
        {
            rootControl.SwitchToManagePanel();
        }
    }

    private void OnBackBtnClicked(GameObject obj)
    {
        UIFamilyManager.GetInstance().CloseControl(UIFamilyManagerViewType.E_FAMILY_MANAGER_STORE);
        // Leaving the store re-enables the building management control.
        UIFamilyManager.GetInstance().buildingManangeControl.controlEnabled = true;
    }

    private void OnRightPageCLicked(GameObject obj)
    {
        if (isRefreshing)
        {
            return;
        }
        // Clamped after the increment: on the last page, the index returns to mCurMaxPageIndex and
        // that same page is rebuilt.
        mCurPageIndex++;
        if(mCurPageIndex> mCurMaxPageIndex)
        {
            mCurPageIndex = mCurMaxPageIndex;
        }
        RefreshStoreItems();
    }

    private void OnLeftPageClicked(GameObject obj)
    {
        if (isRefreshing)
        {
            return;
        }
        // The index is unsigned, so decrementing from 1 gives 0, which the check then turns back
        // into 1.
        mCurPageIndex--;
        if(mCurPageIndex <= 0)
        {
            mCurPageIndex = 1;
        }
        RefreshStoreItems();
    }

    void RefreshCurItemsPageIndex()
    {
        pageIndexLabel.text = mCurPageIndex.ToString() + "/" + mCurMaxPageIndex.ToString();
    }

    bool isRefreshing = false;



    /// <summary>
    /// Rebuilds the current page. The flag is cleared when the grid finishes (at once when there are
    /// no slots), so calls made in between are dropped.
    /// </summary>
    public void RefreshStoreItems()
    {


        if (isRefreshing)
        {
            return;
        }
        
            
        isRefreshing = true;

        //释放之前记录的物品
        while (itemsGrid.transform.childCount > 0)
        {
            // The loop depends on FreePrefab taking the child out of the grid, because it always
            // frees child 0 until none remain.
            UIResourcesPool.GetInstance().FreePrefab(itemsGrid.transform.GetChild(0).gameObject);
        }

        // With no slots the grid is not repositioned, so the flag is cleared here.
        if (storeMgr.CurSlotNum <=0 )
        {
            isRefreshing = false;
            return;
        }

        // Page p covers slots (p-1)*30 to p*30-1; page 2, for example, covers slots 30..59. minNum
        // is the number of cells to create: 30, or the remainder on a short last page, so 75 slots
        // give page 3 75-60 = 15 cells.
        int startIndex = (int)((mCurPageIndex - 1) * NumPerPage);
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        int endIndex = (int)(NumPerPage * mCurPageIndex) - 1;
        int minNum = (int)NumPerPage;

        int prepareNum = (int)(NumPerPage * mCurPageIndex);
        if (storeMgr.CurSlotNum < prepareNum)
        {
            
            minNum = (int)storeMgr.CurSlotNum - (int)NumPerPage  * ((int)mCurPageIndex - 1);
        }


        int realY = startIndex;
        // tempStart is the last unlocked slot index, and a cell whose absolute slot index realY is
        // above it is locked. With CurTempSlotNum 40, page 2 shows slots 30..39 unlocked and
        // 40..59 locked.
        int tempStart = (int)storeMgr.CurTempSlotNum - 1;

        ListView<FamilyStoreItem> storeItemArray = storeMgr.StoreItems;
        // bindedNum is the number of this page's cells that get an item. It is 30 when the list
        // reaches the page end, otherwise what is left; 45 items on page 2 give 45-30 = 15. When
        // the list ends before the page starts, the result is zero or negative, so range stays
        // null and no cell is bound.
        int bindedNum = (int)NumPerPage;
        if (storeItemArray.Count <= 0)
        {
            bindedNum = 0;
        }
        if (storeItemArray.Count - 1 < startIndex)
        {
            bindedNum = 0;
        }
        if (storeItemArray.Count - 1 < endIndex)
        {
            bindedNum = storeItemArray.Count - startIndex;
        }
        ListView<FamilyStoreItem> range = null;
        if (bindedNum > 0)
        {
            range = LinqS.GetRange(storeItemArray, startIndex, bindedNum);
        }
        

        for (int i = 0; i < minNum; i++)
        {
            GameObject go = UIResourcesPool.GetInstance().GetPrefabInstance(mUIStoreItemPrefabID, itemsGrid.transform);
            if(null != itemsScrollView && null != go)
            {
                UIDragScrollView dragSV = go.GetComponent<UIDragScrollView>();
                if(null != dragSV)
                {
                    dragSV.scrollView = itemsScrollView;
                }

             
                UIFamilyStoreItem item = go.GetComponent<UIFamilyStoreItem>();
                if(item != null)
                {
                    // Pooled cells keep their subscriptions, so the handler is removed first and
                    // added back only for cells that hold an item; empty cells never raise tips.
                    item.longPressEvent -= OnUIStoreItemLongPress;
                    if (i < bindedNum)
                    {
                        item.BindedItem = range[i];
                        item.longPressEvent += OnUIStoreItemLongPress;
                        
                    }
                    else
                    {

                        item.BindedItem = null;
                    }
                    if (realY > tempStart)
                    {
                        item.Locked = true;
                    }
                    else
                    {

                        item.Locked = false;
                    }
                }
                
            }

            realY++;
        }

        // The label counts the whole store, not this page: 45 items in 75 slots read 45/75.
        storeUsePercentLabel.text = storeItemArray.Count.ToString() + "/" + storeMgr.CurSlotNum.ToString();

        //reset position
        itemsGrid.Reposition();
    }

    private void OnItemsGridComplete()
    {
        // The grid's completion ends the rebuild, so page clicks and refresh requests are accepted
        // again.
        isRefreshing = false;
        
        //reset scroll view to 0
        itemsScrollView.ResetPosition(true);
        RefreshCurItemsPageIndex();
    }

    private void OnUIStoreItemClicked(UIFamilyStoreItem uiitem)
    {
        
    }

    private void OnUIStoreItemLongPress(bool isPress, UIFamilyStoreItem uiitem)
    {
        if (isPress)
        {
             // Only cells bound to an item are subscribed, so BindedItem is set here. A press
             // shows the tip 110 units above the cell, and a release hides it.
             UICommonManager.GetInstance().itemTipsControl.RefreshItemForFamilyStoreItem(uiitem.BindedItem.BindGoods,
            uiitem.gameObject.transform, new Vector3(0,110,0),uiitem.BindedItem.ItemNum);
        }
        else
        {
             UICommonManager.GetInstance().itemTipsControl.controlEnabled =false;
        }
    }

    public void RefreshStoreInfo()
    {
        FamilyStoreManager storeMgr = FamilyStoreManager.GetInstance();

        if(!storeMgr.IsFamilyStoreActive())
        {
            tempLevelTipGO.gameObject.SetActive(true);
            // The tip's argument is the difference between the store's level and its temp level.
            tempLevelTipGO.text = Localization.instance.Get("FAMILY_BUILDING_TEMP_LEVEL",storeMgr.CurLevel - storeMgr.CurTempLevel);
            
        }
        else
        {
            tempLevelTipGO.gameObject.SetActive(false);
        }
        // The page count rounds up: 75 slots give 75/30 + 1 = 3 pages, while 60 slots give exactly
        // 2.
        if (storeMgr.CurSlotNum % NumPerPage == 0)
        {
            mCurMaxPageIndex = storeMgr.CurSlotNum / NumPerPage;
        }
        else
        {
            mCurMaxPageIndex = storeMgr.CurSlotNum / NumPerPage + 1;
        }
        pageIndexLabel.text = mCurPageIndex.ToString() + "/" + mCurMaxPageIndex.ToString();
    }

    #endregion
    #region destory
    private void OnDestroy()
    {
        // New delegates unsubscribe correctly because delegate equality compares target and
        // method. The pool's instances of the slot prefab are cleared after that.
        storeMgr.syncStoreInfoEvent -= new UnityEngine.Events.UnityAction(DealSyncStoreInfo);
        storeMgr.syncStoreItemsEvent -= new UnityEngine.Events.UnityAction(DealSyncSoreItems);

        storeMgr = null;
        UIResourcesPool.GetInstance().Clear(mUIStoreItemPrefabID);

        manageOrRecordLabel = null;
        pageIndexLabel = null;
        storeUsePercentLabel = null;
        tempLevelTipGO = null;
        itemsGrid = null;
        itemsScrollView = null;

        manageOrRecordEventListener = null;
        backBtnListener = null;
        rightPageBtnListener = null;
        leftPageBtnListener = null;
    }

    #endregion
}
