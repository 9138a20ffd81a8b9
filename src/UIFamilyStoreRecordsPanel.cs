/*
 * Shows the family store's distribution records in a scrolling grid next to a family member list,
 * with arrows hinting that either list can scroll further. Init builds the member list once,
 * requests a record sync and hooks the drag-finish handlers. OnEnable rebuilds the records from
 * the manager's current list and checks the arrows a frame or two later. When new records arrive
 * while the panel is active, the grid is rebuilt after a one-second wait.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Common;
using System.Collections;

public class UIFamilyStoreRecordsPanel : MonoBehaviour 
{
    public UIFamilyStoreControl rootControl;
    public UIEventListener closeBtnListener;
    public GameObject leftArrowGo;
    public GameObject rightArrowGo;

    public UIScrollView recordScrollView;
    public UIGridExtended recordsGrid;
    private int mItemPrefabID = 0;
    public string uiRecordItemPrefabPath = "UIPrefabs/Family/Store/UIFamilyStoreRecordItem";

    public UIScrollView membersScrollView;
    public UIGridExtended membersGrid;
    private int mMemberPrefabID = 0;
    public string uiMemberOfferPrefabPath = "UIPrefabs/Family/Store/UIFamilyOfferItemB";

    /// <summary>
    /// Public, but overwritten in Init with the manager singleton.
    /// </summary>
    public FamilyStoreManager storeMgr;


    public void Init()
    {
        Debug.Log("Init");
        closeBtnListener.onClick = OnCloseBtnClicked;
        mItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(uiRecordItemPrefabPath, 1);
        mMemberPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(uiMemberOfferPrefabPath, 1);

        storeMgr = Singleton<FamilyStoreManager>.GetInstance();
        storeMgr.syncStoreDisRecordsEvent += DealStoreRecords;

        membersGrid.CompleteEvent += OnMemberGridComplete;

        // DealStoreRecords rebuilds the grid when syncStoreDisRecordsEvent fires, and OnEnable
        // also rebuilds from whatever records are already held.
        Singleton<FamilyStoreManager>.GetInstance().SyncStoreRecords();

        // Both arrows start hidden and are decided after layout by the drag-finish handlers.
        leftArrowGo.SetActive(false);
        rightArrowGo.SetActive(false);
        recordScrollView.onDragFinished += DealRecordScrollViewDragFinish;
        membersScrollView.onDragFinished += DealMembersScrollViewDragFinish;

        // The member list is built only here, not on each enable.
        RefreshMembersView();
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
        RefreshRecordsView();

        StartCoroutine("Delay2ShowArrow");
    }

    /// <summary>
    /// Yielding a float waits a single frame, like yield return null. The record arrow is therefore
    /// checked on the next frame, and the member arrow one frame after that.
    /// </summary>
    IEnumerator Delay2ShowArrow()
    {
        yield return 0.2f;
        DealRecordScrollViewDragFinish();
        yield return null;
        DealMembersScrollViewDragFinish();
    }

    void DealRecordScrollViewDragFinish()
    {        
        // The right arrow shows only when IsFitFull is true and the offset percent is not exactly
        // 1.0; every other case hides it.
        if (recordScrollView.IsFitFull())
        {
            float p = recordScrollView.GetCurOffPercent();
            Debug.Log(p.ToString());
            if (p == 1.0f) //右边无法拖了
            {
                rightArrowGo.SetActive(false);
            }
            else
            {
                rightArrowGo.SetActive(true);
            }
        }
        else
        {
            rightArrowGo.SetActive(false);
        }
    }

    /// <summary>
    /// Same rule as the record view, but it drives the left arrow from the member scroll view.
    /// </summary>
    void DealMembersScrollViewDragFinish()
    {
        if (membersScrollView.IsFitFull())
        {
            float p = membersScrollView.GetCurOffPercent();
            if (p == 1.0f) //右边无法拖了
            {
                leftArrowGo.SetActive(false);
            }
            else
            {
                leftArrowGo.SetActive(true);
            }
        }
        else
        {
            leftArrowGo.SetActive(false);
        }
    }

    void OnCloseBtnClicked(GameObject obj)
    {
        rootControl.ShowOrHiddenRecordsPanel(false);
    }

	void DealStoreRecords()
    {		
		// An inactive panel skips the refresh; OnEnable rebuilds from the stored records when the
		// panel is shown again.
		if (this.gameObject.activeSelf) {
		
			StartCoroutine(RefreshRecordsViewLater());
		}

    }

	/// <summary>
	/// Waits one second before rebuilding; each sync that arrives starts its own delayed rebuild.
	/// </summary>
	IEnumerator RefreshRecordsViewLater(){
	
		yield return new WaitForSeconds(1);
		RefreshRecordsView();
	}



    public void RefreshRecordsView()
    {
        if (recordsGrid == null)
        {
            return;
        }

        // Cells go back to the pool one by one, and the loop relies on FreePrefab taking each
        // child out of the grid.
        while (recordsGrid.transform.childCount > 0)
        {
            Transform trans = recordsGrid.transform.GetChild(0);
            if (null != trans)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(trans.gameObject);
            }
        }

        ListView<FamilyStoreRecord> storeRecords = Singleton<FamilyStoreManager>.GetInstance().StoreRecords;
        // With no records the grid stays empty.
        if (storeRecords == null || storeRecords.Count == 0)
        {
            return;
        }
        int count = storeRecords.Count;
        for (int i = 0; i < count; i++)
        {
            //创建格子；
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mItemPrefabID, recordsGrid.transform, true, true, true, true);
            if (null != recordScrollView && null != go)
            {
                UIDragScrollView uids = go.GetComponent<UIDragScrollView>();
                if (null != uids)
                {
                    uids.scrollView = recordScrollView;
                }

                UIFamilyStoreRecordItem item = go.GetComponent<UIFamilyStoreRecordItem>();
                if (null != item)                
                {
                    // A null record still gets a cell, but its label is not set here.
                    if (storeRecords[i] != null)
                    {
                        item.InitWithRecordDes(storeRecords[i].Description);
                    }
                }
            }
        }
        recordsGrid.Reposition();
    }

    void RefreshMembersView()
    {
        if (membersGrid == null)
        {
            return;
        }

        while (membersGrid.transform.childCount > 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(membersGrid.transform.GetChild(0).gameObject);
        }
        ListView<FamilyMemberInfo> members = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        int count = members.Count;
        for (int i = 0; i < count; i++)
        {
            //创建格子；
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mMemberPrefabID, membersGrid.transform, true, true, true, true);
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
                    // Clicks go to OnMemberItemClicked, which does nothing, so this list keeps no
                    // selection.
                    offerItem.clickedEvent += OnMemberItemClicked;
                    offerItem.Selected = false;
                }
            }
        }
        membersGrid.Reposition();
    }

    /// <summary>
    /// Scrolls the member list back to its start each time membersGrid reports completion.
    /// </summary>
    void OnMemberGridComplete()
    {
        membersScrollView.ResetPosition(true);
    }

    void OnMemberItemClicked(UIFamilyOfferItem item)
    {
    }

    /// <summary>
    /// Unsubscribing here keeps a later record sync from reaching this destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        storeMgr.syncStoreDisRecordsEvent -= DealStoreRecords;

        MonoSingleton<UIResourcesPool>.GetInstance().Clear(mItemPrefabID);
        MonoSingleton<UIResourcesPool>.GetInstance().Clear(mMemberPrefabID);

        leftArrowGo = null;
        rightArrowGo = null;
        storeMgr = null;
    }
}
