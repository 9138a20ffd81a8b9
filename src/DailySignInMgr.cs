using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// One sign-in calendar of the role (one instance per calendar id): its table row and day awards,
/// how many days the role has signed and whether it may sign today. The state is asked of the
/// server when the calendar is first used; ChangeSignInCountEvent tells of each change.
/// </summary>
public class DailySignInMgr
{
    public delegate void SignInDelegate();

    private const string ConfTablePath = "Config/DailySignInConf";
    private const string AwardTablePath = "Config/DailySignInAwardConf";

    private static DictionaryView<uint, DailySignInMgr> sInsts = new DictionaryView<uint, DailySignInMgr>();
    private static List<DailySignInConf> sConfRows;
    private static List<DailySignInAwardConf> sAwardRows;

    /// <summary>The signed days or the may-sign flag changed.</summary>
    public event SignInDelegate ChangeSignInCountEvent;

    private uint mID;
    private uint mSignCount;
    private bool mCanSign;

    private DailySignInMgr(uint id)
    {
        mID = id;
    }

    /// <summary>The calendar of an id; the first call asks the server for its state.</summary>
    public static DailySignInMgr GetInst(uint id)
    {
        DailySignInMgr inst;
        if (!sInsts.TryGetValue(id, out inst))
        {
            inst = new DailySignInMgr(id);
            sInsts[id] = inst;
            inst.ReqSignInInfo();
        }
        return inst;
    }

    /// <summary>A role signed in: the calendars of the role before are forgotten, so each is asked anew.</summary>
    public static void ForgetAll()
    {
        sInsts.Clear();
    }

    /// <summary>The calendar's table row, or null when the table has none.</summary>
    public DailySignInConf CfgData
    {
        get
        {
            LoadTables();
            for (int i = 0; i < sConfRows.Count; i++)
            {
                if (sConfRows[i].dwID == mID)
                {
                    return sConfRows[i];
                }
            }
            return null;
        }
    }

    /// <summary>Days signed so far.</summary>
    public uint SignCount
    {
        get { return mSignCount; }
    }

    /// <summary>Whether the role may sign today.</summary>
    public bool CanSign()
    {
        return mCanSign;
    }

    /// <summary>
    /// The round (from 1) of a 7-day calendar that the list shows: the round of the day to sign
    /// next, or of the last day signed when the role has signed today. -1 for other calendars, or
    /// when the calendar has no days.
    /// </summary>
    public int GetCircleIndex()
    {
        DailySignInConf conf = CfgData;
        int days = GetDayAwards().Count;
        if (conf == null || conf.wType != (ushort)DailySignInType.DSIT_RETURN_7_DAY_NORMAL || days == 0)
        {
            return -1;
        }
        uint day = mCanSign ? mSignCount + 1 : (mSignCount == 0 ? 1u : mSignCount);
        return (int)((day - 1) / (uint)days) + 1;
    }

    /// <summary>
    /// The awards of the days the panel lists, one entry a day in the calendar's order; baseDay
    /// gets the day (from 1) of the first entry. A 7-day calendar lists the days of the round
    /// GetCircleIndex gives. Null when the calendar has no days.
    /// </summary>
    public ListView<DailySignInAwardList> GetDailySignInAwardList(ref uint baseDay)
    {
        ListView<DailySignInAwardConf> rows = GetDayAwards();
        if (rows.Count == 0)
        {
            return null;
        }
        baseDay = 1;
        int circle = GetCircleIndex();
        if (circle > 0)
        {
            baseDay = (uint)((circle - 1) * rows.Count) + 1;
        }
        ListView<DailySignInAwardList> list = new ListView<DailySignInAwardList>();
        for (int i = 0; i < rows.Count; i++)
        {
            DailySignInAwardList day = new DailySignInAwardList();
            for (int j = 0; j < rows[i].astAward.Length; j++)
            {
                if (rows[i].astAward[j] != null && rows[i].astAward[j].dwType != 0)
                {
                    day.listAward.Add(rows[i].astAward[j]);
                }
            }
            list.Add(day);
        }
        return list;
    }

    /// <summary>Asks the server to sign in today.</summary>
    public void ReqSign()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DAILY_SIGN_IN_REQ);
        msg.stBody.stCSDailySignInReq.dwSignInID = mID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnSignRes);
    }

    private void ReqSignInInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DAILY_SIGN_IN_INFO_REQ);
        msg.stBody.stCSDailySignInInfoReq.dwSignInID = mID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnInfoRes);
    }

    private void OnInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSDailySignInInfoRes == null || msg.stBody.stCSDailySignInInfoRes.iResult != 0)
        {
            ssLogger.LogError(string.Format("Daily sign-in info failed: {0}", result));
            return;
        }
        SetState(msg.stBody.stCSDailySignInInfoRes.dwSignCount, msg.stBody.stCSDailySignInInfoRes.bCanSign != 0);
    }

    private void OnSignRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSDailySignInRes == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            return;
        }
        CSDailySignInRes res = msg.stBody.stCSDailySignInRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + res.iResult), null);
            return;
        }
        SetState(res.dwSignCount, res.bCanSign != 0);
    }

    private void SetState(uint signCount, bool canSign)
    {
        mSignCount = signCount;
        mCanSign = canSign;
        if (ChangeSignInCountEvent != null)
        {
            ChangeSignInCountEvent();
        }
        // The sign-in tab, when open, draws the new state (its "RefreshContent" notification).
        UIBaseControl signInControl = MonoSingleton<UIHallManager>.GetInstance().mMonthSignInControl;
        if (signInControl != null && signInControl.controlEnabled)
        {
            signInControl.SendNotification("RefreshContent");
        }
    }

    /// <summary>The day rows of this calendar, by day.</summary>
    private ListView<DailySignInAwardConf> GetDayAwards()
    {
        LoadTables();
        ListView<DailySignInAwardConf> rows = new ListView<DailySignInAwardConf>();
        for (int i = 0; i < sAwardRows.Count; i++)
        {
            if (sAwardRows[i].dwSignInID == mID)
            {
                rows.Add(sAwardRows[i]);
            }
        }
        rows.Sort(delegate(DailySignInAwardConf a, DailySignInAwardConf b) { return a.dwDay.CompareTo(b.dwDay); });
        return rows;
    }

    private static void LoadTables()
    {
        if (sConfRows == null)
        {
            sConfRows = ConfTable.Load<DailySignInConf>(ConfTablePath);
            sAwardRows = ConfTable.Load<DailySignInAwardConf>(AwardTablePath);
        }
    }
}
