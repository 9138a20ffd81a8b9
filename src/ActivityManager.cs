using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Keeps the activities the activity screen shows, ticks their logic, refreshes their views and
/// carries out the actions their panels start (such as buying diamonds for a month card).
/// </summary>
public class ActivityManager : Singleton<ActivityManager>
{
    /// <summary>The kind (HydraActivityData.dwActType) of the month-card activity.</summary>
    public const uint MonthCardType = 1;

    public delegate void ActivityListDelegate();

    private List<ActivityInfo> mActivityList = new List<ActivityInfo>();

    private ActivityListDelegate mOnActivityList;

    /// <summary>Actions started with DoActivityAct that wait for the diamond store.</summary>
    private List<KeyValuePair<ActivityInfo, string>> mPendingActs = new List<KeyValuePair<ActivityInfo, string>>();

    public static ActivityManager Instance
    {
        get { return GetInstance(); }
    }

    /// <summary>Adds an activity; its logic is bound to it.</summary>
    public void AddActivity(ActivityInfo info)
    {
        if (info == null || mActivityList.Contains(info))
        {
            return;
        }
        if (info.logic != null)
        {
            info.logic.mInfo = info;
        }
        mActivityList.Add(info);
    }

    /// <summary>The activities, in the order the server listed them.</summary>
    public List<ActivityInfo> activityList
    {
        get { return mActivityList; }
    }

    /// <summary>
    /// Asks the server which activities run; once they arrive the list holds them (an activity
    /// already known keeps its logic and data) and onList is run.
    /// </summary>
    public void ReqActivityList(ActivityListDelegate onList)
    {
        mOnActivityList = onList;
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_ACTIVITY_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnActivityListRes);
    }

    private void OnActivityListRes(CSMsgResult result, PkgCS.CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)PkgCS.CSCMDID.CSCMD_ACTIVITY_LIST_RES
            || msg.stBody.stCSActivityListRes == null || msg.stBody.stCSActivityListRes.iResult != 0)
        {
            return;
        }
        List<ActivityInfo> old = new List<ActivityInfo>(mActivityList);
        mActivityList.Clear();
        PkgCS.HydraActivityInfo[] list = msg.stBody.stCSActivityListRes.astActivityList;
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == null || list[i].stHydraActivityData == null)
            {
                continue;
            }
            ActivityInfo info = null;
            for (int j = 0; j < old.Count; j++)
            {
                if (old[j].data.stHydraActivityData.dwActID == list[i].stHydraActivityData.dwActID)
                {
                    info = old[j];
                    break;
                }
            }
            if (info == null)
            {
                info = new ActivityInfo();
                info.logic = CreateLogic(list[i].stHydraActivityData.dwActType);
                if (info.logic == null)
                {
                    // A kind this client has no logic for is not listed.
                    continue;
                }
            }
            info.data = list[i];
            AddActivity(info);
        }
        if (mOnActivityList != null)
        {
            mOnActivityList();
        }
    }

    /// <summary>The logic of an activity kind; null for a kind this client does not know.</summary>
    private ActivityDefault CreateLogic(uint actType)
    {
        if (actType == MonthCardType)
        {
            return new ActivityMonthCard();
        }
        return null;
    }

    /// <summary>Ticks every activity's logic.</summary>
    public void DoUpdate()
    {
        for (int i = 0; i < mActivityList.Count; i++)
        {
            if (mActivityList[i].logic != null)
            {
                mActivityList[i].logic.DoUpdate();
            }
        }
    }

    /// <summary>Locks the screen while an activity request waits for its reply, and unlocks it after.</summary>
    public void WaitNetWork(bool wait)
    {
        UIScreenLockControl screenLock = MonoSingleton<UICommonManager>.GetInstance().screenLockControl;
        if (wait)
        {
            screenLock.LockScreen(UIScreenLockControl.LockType.NETWORK);
        }
        else
        {
            screenLock.UnlockScreen();
        }
    }

    public void LogMsg(string msg)
    {
        ssLogger.Log("[Activity] " + msg);
    }

    /// <summary>Now on the server, in seconds since 1970 (UTC).</summary>
    public ulong Now()
    {
        return HeartBeat.Instance.CurrentServerSec;
    }

    /// <summary>
    /// Shows each activity's latest data on its panel, if the panel is open (or always, with force).
    /// </summary>
    public void CheckRefreshActivityControl(bool force)
    {
        for (int i = 0; i < mActivityList.Count; i++)
        {
            ActivityInfo info = mActivityList[i];
            if (info.ui != null && info.ui.panel != null && (force || info.ui.panel.gameObject.activeInHierarchy))
            {
                info.ui.panel.RefreshActivityPanel(info);
            }
        }
    }

    /// <summary>
    /// Refreshes each activity's button (its red point), if the button is shown (or always, with force).
    /// </summary>
    public void CheckShowActivityBtn(bool force)
    {
        for (int i = 0; i < mActivityList.Count; i++)
        {
            ActivityInfo info = mActivityList[i];
            if (info.ui != null && info.ui.btn != null && (force || info.ui.btn.gameObject.activeInHierarchy))
            {
                info.ui.btn.RefreshActivityBtn(info);
            }
        }
    }

    /// <summary>
    /// Starts an activity's action. "buydiamond" opens the diamond store; the action finishes
    /// (ActivityDefault.OnDoActFinish) once diamonds have been bought there.
    /// </summary>
    public void DoActivityAct(ActivityInfo info, string act)
    {
        LogMsg("DoActivityAct " + act);
        if (info == null)
        {
            return;
        }
        if ("buydiamond" == act)
        {
            mPendingActs.Add(new KeyValuePair<ActivityInfo, string>(info, act));
            DiamondStoreMgr store = Singleton<DiamondStoreMgr>.GetInstance();
            store.DiamondBoughtEvent -= OnDiamondBought;
            store.DiamondBoughtEvent += OnDiamondBought;
            store.ShowDiamondStore();
        }
    }

    private void OnDiamondBought()
    {
        List<KeyValuePair<ActivityInfo, string>> finished = new List<KeyValuePair<ActivityInfo, string>>(mPendingActs);
        mPendingActs.Clear();
        for (int i = 0; i < finished.Count; i++)
        {
            if (finished[i].Key.logic != null)
            {
                finished[i].Key.logic.OnDoActFinish(finished[i].Value);
            }
        }
    }

    /// <summary>The picture notices the server gave after login, to show in the hall.</summary>
    public List<string> picNoticeUrls = new List<string>();

    /// <summary>Asks for the picture notices; once they arrive the session's notice counts as given.</summary>
    public void ReqActivityPicNotice()
    {
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_ACTIVITY_PIC_NOTICE_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnActivityPicNoticeRes);
    }

    private void OnActivityPicNoticeRes(CSMsgResult result, PkgCS.CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)PkgCS.CSCMDID.CSCMD_ACTIVITY_PIC_NOTICE_RES
            || msg.stBody.stCSActivityPicNoticeRes == null || msg.stBody.stCSActivityPicNoticeRes.iResult != 0)
        {
            return;
        }
        picNoticeUrls.Clear();
        PkgCS.CSPicNotice[] notices = msg.stBody.stCSActivityPicNoticeRes.astNotice;
        for (int i = 0; i < notices.Length; i++)
        {
            if (notices[i] != null)
            {
                picNoticeUrls.Add(StringHelper.BytesToString(notices[i].szPicUrl));
            }
        }
        MonoSingleton<Boot>.GetInstance().hasShowNotice = true;
    }
}
