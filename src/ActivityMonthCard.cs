/*
 * Keeps a local list of month-card details for one activity and keeps it current. LoadActivityData
 * sends a detail request, and the response replaces the list, sets the loaded flag and, once UI
 * exists, sets a time baseline and redraws. Server notifications and claim responses then edit
 * entries in place. Each DoUpdate ages the cards by comparing refresh-day indices against that
 * baseline. Award state is derived from the list: a card counts while it has days left and today's
 * claim flag is zero.
 */
using Assets.Scripts.Common;

public class ActivityMonthCard : ActivityDefault
{
    /// <summary>
    /// Entries in server order, refilled on each detail response and mutated in place by
    /// notifications, claims and day ageing.
    /// </summary>
    private ListView<PkgCS.MonthCardDetail> mMonthCardInfo;
    /// <summary>
    /// Time of the last day check; zero means there is no baseline yet, so UpdateMonthCardState
    /// does nothing.
    /// </summary>
    private ulong mStateUpdateTime;
    /// <summary>
    /// Remembers whether the pending detail request raised the network wait, so the response
    /// releases it only in that case.
    /// </summary>
    private bool screenLock;

    public ActivityMonthCard()
    {
        mMonthCardInfo = new ListView<PkgCS.MonthCardDetail>();
    }

    public override void LoadActivityData(bool screenLock = false)
    {
        // Resetting the loaded flag and the baseline stops day ageing until fresh data arrives.
        mDataLoaded = false;
        mStateUpdateTime = 0;
        ReqMonthCardInfo(screenLock);
    }
    private void ReqMonthCardInfo(bool screenLock)
    {
        this.screenLock = screenLock;
        if (this.screenLock)
        {
            ActivityManager.Instance.WaitNetWork(true);
        }
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG((PkgCS.CSCMDID)PkgCS.CSCMDID.CS_CMD_CS_MONTHCARD_DETAIL_REQ);
        if (msg != null && msg.stBody != null && msg.stBody.stCSMonthCardDetailReq != null && mInfo.data != null)
        {
            PkgCS.CSMonthCardDetailReq req = msg.stBody.stCSMonthCardDetailReq;
            // The query is tied to this activity through its id.
            req.dwActID = mInfo.data.stHydraActivityData.dwActID;
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResMonthCardInfo);
        }
    }
    private void ResMonthCardInfo(CSMsgResult result, PkgCS.CSPKG msg)
    {
        if (screenLock)
        {
            ActivityManager.Instance.WaitNetWork(false);
        }
        // The command id check discards responses of any other command.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CS_CMD_CS_MONTHCARD_DETAIL_RES)
        {
            PkgCS.CSMonthCardDetailRes res = msg.stBody.stCSMonthCardDetailRes;
            if (res == null)
            {
                return;
            }
            ActivityManager.Instance.LogMsg("ResMonthCardInfo");
            // Clearing first means the list holds exactly the first iMonthCardNum entries the
            // server sent, with no leftovers from an earlier load.
            mMonthCardInfo.Clear();
            for (int i = 0; i < res.iMonthCardNum; i++)
            {
                mMonthCardInfo.Add(res.astMonthCardDetailList[i]);
            }
            mDataLoaded = true;
            OnDataGetted();
        }
    }
    private void OnDataGetted()
    {
        // Without UI the baseline stays zero, so ageing stays off.
        if (mInfo == null || mInfo.ui == null)
        {
            return;
        }
        ActivityManager.Instance.CheckRefreshActivityControl(false);
        // Day boundaries in UpdateMonthCardState are counted from this moment.
        mStateUpdateTime = ActivityManager.Instance.Now();
        RefreshUI();
    }
    public void OnMonthCardNtf(PkgCS.CSMonthCardNtf ntf)
    {
        if (ntf == null)
        {
            return;
        }
        // Notifications for card ids not in the list are dropped.
        PkgCS.MonthCardDetail info = GetMonthCardInfo(ntf.dwID);
        if (info == null)
        {
            return;
        }
        info.dwRestDays = ntf.dwRestDays;
        info.chTodayGetFlag = ntf.chTodayGetFlag;
        info.ullBuyTime = ntf.ullBuyTime;
        RefreshUI();
    }

    public void ReqGetRestore(uint monthCardID)
    {
        // Unlike the detail request, a claim always shows the wait; ResGetRestore always releases
        // it.
        ActivityManager.Instance.WaitNetWork(true);
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG((PkgCS.CSCMDID)PkgCS.CSCMDID.CS_CMD_CS_MONTHCARD_GETPRESENT_REQ);
        if (msg != null && msg.stBody != null && msg.stBody.stCSMonthCardGetPresentReq != null)
        {
            PkgCS.CSMonthCardGetPresentReq req = msg.stBody.stCSMonthCardGetPresentReq;
            req.dwId = monthCardID;
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResGetRestore);
        }
    }

    private void ResGetRestore(CSMsgResult result, PkgCS.CSPKG msg)
    {
        ActivityManager.Instance.WaitNetWork(false);
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CS_CMD_CS_MONTHCARD_GETPRESENT_RES)
        {
            PkgCS.CSMonthCardGetPresentRes res = msg.stBody.stCSMonthCardGetPresentRes;
            if (res != null)
            {
                ActivityManager.Instance.LogMsg("ResGetRestore");
                for (int i = 0; i < mMonthCardInfo.Count; i++)
                {
                    // The matched card's flag becomes 1, so CheckCanGetAward stops counting it;
                    // the award is granted whether or not a card matched.
                    if (res.dwId == mMonthCardInfo[i].stMonthCardConf.dwID)
                    {
                        mMonthCardInfo[i].chTodayGetFlag = 1;
                        RefreshUI();
                        break;
                    }
                }
                MonoSingleton<BackpackManager>.GetInstance().AddAward(res.iAwardNum, res.astAwardList, true);
            }
        }
    }

    private PkgCS.MonthCardDetail GetMonthCardInfo(uint monthCardID)
    {
        for (int i = 0; i < mMonthCardInfo.Count; i++)
        {
            if (mMonthCardInfo[i].stMonthCardConf.dwID == monthCardID)
            {
                return mMonthCardInfo[i];
            }
        }
        return null;
    }
    private void RefreshUI()
    {
        ActivityManager.Instance.CheckShowActivityBtn(false);
        if (mInfo == null || mInfo.ui == null)
        {
            return;
        }
        if (null != mInfo.ui.panel && mInfo.ui.panel is UIActivityPanelMonthCard)
        {
            UIActivityPanelMonthCard monthCardPanel = (UIActivityPanelMonthCard)mInfo.ui.panel;
            if (null != monthCardPanel)
            {
                monthCardPanel.RefreshMonthCardPanel(mMonthCardInfo);
            }
        }
        if (null != mInfo.ui.btn)
        {
            mInfo.ui.btn.RefreshActivityBtn(mInfo);
        }
    }
    public void UpdateMonthCardState()
    {
        // A zero baseline means the data has not been shown yet.
        if (mStateUpdateTime == 0)
        {
            return;
        }
        ulong now = ActivityManager.Instance.Now();
        bool refresh = false;
        for (int i = 0; i < mMonthCardInfo.Count; i++)
        {
            PkgCS.MonthCardDetail info = mMonthCardInfo[i];
            if (info == null)
            {
                continue;
            }
            if (0 < info.dwRestDays)
            {
                // At most one day is taken per call. It is taken when the refresh-day index of now
                // exceeds that of the last check, and only while days remain.
                if (GetTimeDay(now, info.stMonthCardConf.iRefreshTime) > GetTimeDay(mStateUpdateTime, info.stMonthCardConf.iRefreshTime))
                {
                    info.dwRestDays--;
                    info.chTodayGetFlag = 0;
                    refresh = true;
                }
            }
        }
        // Moving the baseline every call means each boundary is counted once.
        mStateUpdateTime = now;
        if (refresh)
        {
            RefreshUI();
        }
    }
    private ulong GetTimeDay(ulong time, int refreshTime)
    {
        // A negative refresh time gives day 0 for both sides of the comparison, so that card never
        // ages.
        if (refreshTime < 0)
        {
            return 0;
        }
        ulong timestamp = (ulong)refreshTime;
        // This shifts by the refresh offset and the local time delta, then divides by a day's
        // 86400 seconds. With offset 3600 and delta 0, time 172800 gives 169200/86400 = 1 and time
        // 176400 gives 2, so the day changes 3600 seconds after midnight.
        return (time - timestamp + (ulong)HeartBeat.Instance.GetLocalTimeDelta()) / 86400;
    }
    public override bool IsCanGetAward()
    {
        return CheckCanGetAward();
    }
    public override bool IsAllAwardGetted()
    {
        return !CheckCanGetAward();
    }

    public override void DoUpdate()
    {
        UpdateMonthCardState();
    }
    private bool CheckCanGetAward()
    {
        // Null entries are skipped. An empty list returns false, which makes IsAllAwardGetted
        // true.
        for (int i = 0; i < mMonthCardInfo.Count; i++)
        {
            PkgCS.MonthCardDetail info = mMonthCardInfo[i];
            if (info == null)
            {
                continue;
            }
            if (0 < info.dwRestDays && 0 == info.chTodayGetFlag)
            {
                return true;
            }
        }
        return false;
    }
    public override void OnDoActFinish(string act)
    {
        // After a diamond purchase, the detail is reloaded without the screen wait.
        if ("buydiamond" == act)
        {
            LoadActivityData();
        }
    }

    public override void OnActEvt(ActivityEvt evt, object param1, object param2)
    {
        if (evt == ActivityEvt.ActEvt_Notify)
        {
            if (param1 != null)
            {
                // param1 is cast directly to the notification type.
                OnMonthCardNtf((PkgCS.CSMonthCardNtf)param1);
            }
        }
    }
}
