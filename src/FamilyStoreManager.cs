/*
 * Keeps the client's view of the family store: active and pending level, upgrade costs and state,
 * item list and distribution records. Each Sync method locks the screen and sends a request tagged
 * with the current family ID. The matching response handler unlocks the screen, checks the command
 * ID, rebuilds the cached state and raises the matching UnityAction so views can refresh. Costs
 * and slot counts come from FamilyStoreDataManager's level table, and Init sets StoreMaxLevel from
 * it. A distribution changes the local items and records only from the record the server confirms,
 * not from the request.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 公会仓库交互管理器
/// </summary>
public class FamilyStoreManager : Singleton<FamilyStoreManager> {
    /// <summary>
    /// Replaced in Init by the table's row count; the 5 applies only before Init runs. It is
    /// static, so every instance shares it.
    /// </summary>
    public static uint StoreMaxLevel = 5;

    public static uint StoreSlotMaxVolume = 9999;

    /// <summary>
    /// Active level. The store counts as usable only while it equals mCurTempLevel, the second
    /// level the server reports.
    /// </summary>
    private uint mCurLevel = 1;
    private uint mCurTempLevel = 1;
    private uint mCurMaintainCost;
    private uint mCurUpNeedBP, mCurUpNeedMoney;
    private ulong mCurUpNeedTime;
    private uint mCurUpNeedFamilyLevel;
    /// <summary>
    /// Written only by OnSyncStoreInfoResponse; it becomes Upgrading when the server sends a
    /// nonzero upgrade end time.
    /// </summary>
    private FamilyStoreState mState;
    /// <summary>
    /// Keeps its last value when the state returns to Normal.
    /// </summary>
    private ulong mUpEndingTime;
    /// <summary>
    /// Slot capacity of mCurLevel. AddFamilyStoreItem refuses new item kinds once the list holds
    /// this many entries.
    /// </summary>
    private uint mCurSlotNum;
    /// <summary>
    /// Slot capacity of mCurTempLevel, taken from the same table.
    /// </summary>
    private uint mCurTempSlotNum;

    public ListView<FamilyStoreItem> mStoreItems = new ListView<FamilyStoreItem>();
    private ListView<FamilyStoreRecord> mStoreRecords = new ListView<FamilyStoreRecord>();
    #region Properties
    public uint CurLevel
    {
        get { return mCurLevel; }
    }

    public uint CurTempLevel
    {
        get { return mCurTempLevel; }
    }

    public uint CurMaintainCost
    {
        get { return mCurMaintainCost; }
    }

    public uint MaxLevel
    {
        get { return StoreMaxLevel; }
    }

    public ulong CurUpNeedTime {
        get { return mCurUpNeedTime; }
    }

    public uint CurUpNeedBP
    {
        get { return mCurUpNeedBP; }
    }

    public uint CurUpNeedMoney
    {
        get { return mCurUpNeedMoney; }
    }

    public uint CurUpNeedFamilyLevel {
        get { return mCurUpNeedFamilyLevel; }
    }

    public FamilyStoreState CurState {
        get { return mState; }
    }

    public ulong UpEndingTime {
        get { return mUpEndingTime; }
    }

    public uint CurSlotNum
    {
        get { return mCurSlotNum; }
    }

    public uint CurTempSlotNum
    {
        get { return mCurTempSlotNum; }
    }

    /// <summary>
    /// Compares against the row count set in Init.
    /// </summary>
    public bool IsFullLevel
    {
        get { return mCurLevel == MaxLevel; }
    }

    public ListView<FamilyStoreInfoData> StoreInfoDatas
    {
        get
        {
            var tmp = Singleton<FamilyStoreDataManager>.GetInstance().GetList();
            return tmp;
        }
    }

    public ListView<FamilyStoreItem> StoreItems
    {
        get { return mStoreItems; }
    }

    public ListView<FamilyStoreRecord> StoreRecords
    {
        get { return mStoreRecords; }
    }

    #endregion

    /// <summary>
    /// Subscribes to building info changes, so each such event sends a new SyncStoreInfo request.
    /// </summary>
    public override void Init()
    {
        var tmp = Singleton<FamilyStoreDataManager>.GetInstance();
        StoreMaxLevel = (uint)tmp.MaxStoreLevel();
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent += DealBuildInfoChange;
    }

    /// <summary>
    /// Also destroys FamilyStoreDataManager, tying the level table to this manager's lifetime. The
    /// lists are set to null here, so StoreItems and StoreRecords must not be used afterwards.
    /// </summary>
    public override void Dispose()
    {
        Singleton<FamilyStoreDataManager>.DestroyInstance();
        mStoreItems.Clear();
        mStoreRecords.Clear();
        mStoreItems = null;
        mStoreRecords = null;
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent -= DealBuildInfoChange;

    }

    public bool IsFamilyOwner()
    {
        ulong ownerRoleId = Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleID;
        // The leader character's code is cast to ulong and compared with the family owner's role
        // ID.
        ulong myRoleId = (ulong)MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        bool isOwner = ownerRoleId == myRoleId;
        return isOwner;
    }

    /// <summary>
    /// True only when the active and pending levels match; for example, level 3 with pending 4
    /// returns false, and AddFamilyStoreItem then refuses items.
    /// </summary>
    public bool IsFamilyStoreActive() {
        return mCurTempLevel == mCurLevel ? true : false;
    }

    public UnityAction syncStoreItemsEvent;
    public UnityAction syncStoreInfoEvent;
    public UnityAction syncStoreDisRecordsEvent;
    public UnityAction storeUpgradedEvent;
    /// <summary>
    /// Arguments are the success flag, the server error code and its extra parameter; both numbers
    /// are 0 on success.
    /// </summary>
    public UnityAction<bool, int, int> disItemCallBackEvent;

    public void SyncStoreInfo()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FAMILY, string.Empty);
        CSPKG sdata = ssProtocolUtility.BuildCSPKG(CSCMDID.STOREINFOREQ);
        sdata.stBody.stCSFamilyStoreInfoReq.ullFamilyGUID = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyId;
        MonoSingleton<SSNetwork>.GetInstance ().SendCSMsg (ref sdata, OnSyncStoreInfoResponse);
    }

    private void OnSyncStoreInfoResponse(CSMsgResult result, CSPKG msg)
    {
        // The screen is unlocked before the result is checked, so a failed or mismatched reply
        // never leaves it locked.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.STOREINFORES)
        {
            CSFamilyStoreInfoRes res = msg.stBody.stCSFamilyStoreInfoRes;
            // A nonzero iResult changes no state, raises no event and writes no log.
            if (res.iResult == 0) {

                // The previous level is kept to detect a level change, since slot capacity follows
                // the level.
                uint tmpLevel = mCurLevel;
                mCurLevel = (uint)res.iStoreLvl;
                mCurTempLevel = (uint)res.iStoreTempLvl;

                ulong upginTime = res.dwUpgradeEndTimeStamp;
                // A zero end timestamp means no upgrade is running.
                if (upginTime == 0) {
                    mState = FamilyStoreState.Normal;
                }
                else {
                    mState = FamilyStoreState.Upgrading;
                    mUpEndingTime = upginTime;
                }

                // Below the top level, the next row supplies the upgrade costs. For example, at
                // level 2, maintenance and slots come from row 2, while BP, money, time and family
                // level come from row 3.
                if (!IsFullLevel) {
                    FamilyStoreInfoData curData = Singleton<FamilyStoreDataManager>.GetInstance().GetInfoDataByLevel(mCurLevel);
                    FamilyStoreInfoData needInfo = Singleton<FamilyStoreDataManager>.GetInstance().GetInfoDataByLevel(mCurLevel + 1);
                    // If either row is missing, all these fields keep their previous values.
                    if (curData != null && needInfo != null) {
                        mCurMaintainCost = curData.dwMaintainMoney;
                        mCurUpNeedBP = needInfo.dwUpNeedBP;
                        mCurUpNeedTime = needInfo.dwUpNeedTime;
                        mCurUpNeedMoney = needInfo.dwUpNeedMoney;
                        mCurSlotNum = curData.dwStoreSlotNum;
                        mCurUpNeedFamilyLevel = needInfo.dwUpNeedFamilyLevel;
                    }

                    // The pending level's slot count is looked up separately, because it may
                    // differ from the active level.
                    var tmpInfo = Singleton<FamilyStoreDataManager>.GetInstance().GetInfoDataByLevel(mCurTempLevel);
                    if (tmpInfo != null) {
                        mCurTempSlotNum = tmpInfo.dwStoreSlotNum;
                    }
                }
                else {
                    // At the top level there is no next row, so the upgrade costs are set to zero.
                    FamilyStoreInfoData curData = Singleton<FamilyStoreDataManager>.GetInstance().GetInfoDataByLevel(mCurLevel);
                    if (curData != null) {
                        mCurMaintainCost = curData.dwMaintainMoney;
                        mCurUpNeedBP = 0;
                        mCurUpNeedTime = 0;
                        mCurUpNeedMoney = 0;
                        mCurSlotNum = curData.dwStoreSlotNum;
                        mCurUpNeedFamilyLevel = 0;
                    }

                    var tmpInfo = Singleton<FamilyStoreDataManager>.GetInstance().GetInfoDataByLevel(mCurTempLevel);
                    if (tmpInfo != null) {
                        mCurTempSlotNum = tmpInfo.dwStoreSlotNum;
                    }
                }

                // Raised on every successful reply, whether or not anything changed.
                if (syncStoreInfoEvent != null)
                    syncStoreInfoEvent.Invoke();

                //发生了配额变化
                if (tmpLevel != mCurLevel && syncStoreItemsEvent != null) {
                    syncStoreItemsEvent.Invoke();
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    void DealBuildInfoChange() {
        SyncStoreInfo();
    }

    public void SyncStoreItems()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FAMILY, string.Empty);

        CSPKG sdata = ssProtocolUtility.BuildCSPKG(CSCMDID.LISTSTOREITEMREQ);
        sdata.stBody.stCSFamilyStoreListReq.ullFamilyGUID = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref sdata, OnSyncStoreItemsResponse);
    }

    private void OnSyncStoreItemsResponse(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.LISTSTOREITEMRES)
        {
            CSFamilyStoreListRes res = msg.stBody.stCSFamilyStoreListRes;
            
            // No iResult check: the list is rebuilt from whatever entries the reply holds.
            InitStoreItems(res);
            if (syncStoreItemsEvent != null)
                syncStoreItemsEvent.Invoke();
        }
        else
        {
            Debug.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// Rebuilds from scratch by reading iNum entries from astStoreItem. Entries without a goods
    /// object are logged and left out, so the list can be shorter than iNum.
    /// </summary>
    private void InitStoreItems(CSFamilyStoreListRes res)
    {
        mStoreItems.Clear();
        int cnt = res.iNum;
        for(int i=0;i<cnt;i++)
        {
           StoreItem item= res.astStoreItem[i];
           FamilyStoreItem storeItem=new FamilyStoreItem(item);
           if (storeItem.BindGoods != null)
           {
               mStoreItems.Add(storeItem);
           }
           else
           {
               string head = "公会仓库物品构建失败type=";
               head += storeItem.GoodsType.ToString();
               head += "ID:";
               head += storeItem.ItemID.ToString();
               Debug.LogError(head);
           }
        }
    }

    public void SyncStoreRecords()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FAMILY, string.Empty);
        CSPKG sdata = ssProtocolUtility.BuildCSPKG(CSCMDID.DISTRIBUTESTORERECORDREQ);
        sdata.stBody.stCSDistributeStoreItemRecordReq.ullFamilyGUID = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref sdata, OnSyncStoreDisRecordsResponse);
    }

    private void OnSyncStoreDisRecordsResponse(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.DISTRIBUTESTORERECORDRES)
        {
            CSDistributeStoreItemRecordRes gData = msg.stBody.stCSDistributeStoreItemRecordRes;
            Debug.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, gData.iResult));
            // The records and their event are touched only when iResult is 0.
            if (gData.iResult == 0) {
                InitStoreDisRecords(gData);
                if (syncStoreDisRecordsEvent != null)
                    syncStoreDisRecordsEvent.Invoke();
            }
            
        }
        else
        {
            Debug.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// Replaces the whole record list with the reply's iNum records, in reply order.
    /// </summary>
    private void InitStoreDisRecords(CSDistributeStoreItemRecordRes res)
    {
        mStoreRecords.Clear();
        int cnt = res.iNum;
        for (int i = 0; i < cnt; i++)
        {
            DistributeStoreItemRecord item= res.astDistributeStoreItemRecord[i];
            FamilyStoreRecord newItem=new FamilyStoreRecord(item);
            mStoreRecords.Add(newItem);
        }
    }

    /// <summary>
    /// Asks the server to give targetNum of an item to a member. The local lists change only in
    /// OnDisItemResponse, after the server confirms.
    /// </summary>
    public void DoDisItemToMember(FamilyStoreItem targetItem,uint targetNum,FamilyMemberInfo targetMember)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FAMILY, string.Empty);
        CSPKG sdata = ssProtocolUtility.BuildCSPKG(CSCMDID.DISTRIBUTESTOREITEMREQ);
        sdata.stBody.stCSDistributeStoreItemReq.ullFamilyGUID = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyId;

        DistributeStoreItemRecord iRecord=new DistributeStoreItemRecord();
        iRecord.stStoreItem.iItemID = targetItem.ItemID;
        iRecord.stStoreItem.iItemNum =(int)targetNum;
        iRecord.stStoreItem.chItemType = (sbyte)targetItem.GoodsType;

        // The buffer holds the character count plus one more byte and is passed by ref to the
        // helper that fills it.
        byte[] memberBuffer = new byte[targetMember.openId.Length+1];
        StringHelper.StringToUTF8Bytes(targetMember.openId, ref memberBuffer);
        iRecord.szRecvOpenID = memberBuffer;
        iRecord.ullRecvRoleID = targetMember.roleId;
            
        sdata.stBody.stCSDistributeStoreItemReq.stDistributeStoreItemRecord = iRecord;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref sdata, OnDisItemResponse);
    }

    private void OnDisItemResponse(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.DISTRIBUTESTORERES)
        {
            CSDistributeStoreItemRes res = msg.stBody.stCSDistributeStoreItemRes;
            Debug.Log(string.Format("cmd is {0}, result is {1} extraData{2}", msg.stHead.dwCmd, res.iResult, res.iExtraParam1));
            // The callback fires before the lists change, so a handler that reads StoreItems still
            // sees the count from before the distribution.
            if (res.iResult == 0)
            {
                if (disItemCallBackEvent != null)
                    disItemCallBackEvent(true, 0, 0);

                DistributeStoreItemRecord content = res.stDistributeStoreItemRecord;
                // Both updates use the record the server echoes back, and each raises its own sync
                // event.
                AddFamilyStoreRecord(content);
                SubFamilyStoreItem(content);

            }
            else {
                if (disItemCallBackEvent != null)
                    disItemCallBackEvent(false, res.iResult, res.iExtraParam1);
            }
        }
        else
        {
            Debug.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// Merges an incoming item into the local list. A matching ID adds to the existing count,
    /// capped at 9999; otherwise a new entry is added if a slot is free. While the two levels
    /// differ, a tip is shown and nothing is added.
    /// </summary>
    public void AddFamilyStoreItem(StoreItem itemsource)
    {
        if (!IsFamilyStoreActive()) {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_STORE_LIMIT_BYFAMILYLEVEL"), null, 1.5f, false);
            return;
        }

        ListView<FamilyStoreItem> datsSource = mStoreItems;
        bool hasExist = false;
        for (int i = 0; i < datsSource.Count; i++)
        {
            FamilyStoreItem data = datsSource[i];
            // Matching uses the item ID alone, not the goods type.
            if (data.ItemID == itemsource.iItemID)
            {
                data.ItemNum += (uint)itemsource.iItemNum;
                hasExist = true;
                if (syncStoreItemsEvent!=null)
                    syncStoreItemsEvent.Invoke();
                break;
            }
        }
        if (!hasExist)
        {
            // For example, with 20 slots and 20 entries a new item kind is refused with the
            // no-volume tip, but adding to an existing kind still works.
            if (datsSource.Count < mCurSlotNum)
            {
                FamilyStoreItem item = new FamilyStoreItem(itemsource);
                mStoreItems.Add(item);
                if (syncStoreItemsEvent != null)
                    syncStoreItemsEvent.Invoke();
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_STORE_NO_VOLUMN"), null, 1.5f, false);
            }
        }
    }

    /// <summary>
    /// Appends to the end, after the records loaded by the last SyncStoreRecords.
    /// </summary>
    public void AddFamilyStoreRecord(DistributeStoreItemRecord rr)
    {
        if (rr == null)
            return;
        FamilyStoreRecord item = new FamilyStoreRecord(rr);
        mStoreRecords.Add(item);
        if (syncStoreDisRecordsEvent != null)
            syncStoreDisRecordsEvent.Invoke();
    }

    private void SubFamilyStoreItem(DistributeStoreItemRecord rr)
    {
        StoreItem itemSource = rr.stStoreItem;
        if (itemSource == null)
            return;

        ListView<FamilyStoreItem> datsSource = mStoreItems;
        bool subItem = false;
        for (int i = 0; i < datsSource.Count;i++ )
        {
            FamilyStoreItem data = datsSource[i];
            if (data.ItemID == itemSource.iItemID)
            {
                // The entry is removed when the amount given covers the stack: a stack of 5 giving
                // 5 is removed, while giving 3 leaves 2.
                if (data.ItemNum <= (uint)itemSource.iItemNum)
                {
                    datsSource.Remove(data);
                }
                else
                {
                    data.ItemNum = data.ItemNum - (uint)itemSource.iItemNum;
                }
                subItem = true;
                break;
            }
        }
        // The event fires only if a matching entry was found.
        if (subItem && syncStoreItemsEvent!=null)
            syncStoreItemsEvent.Invoke();
    }
}
