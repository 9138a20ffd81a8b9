using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The role's achievements: one entry per row of the achievement table with the role's progress
/// and state. The server tells the states when the manager starts and pushes them when they
/// change; a claimed award marks its entry done (Reward).
/// </summary>
public class AchievementManager : BaseTaskManager<AchievementManager>
{
    /// <summary>The achievements came anew from the server.</summary>
    public event BaseTaskManagerDelegate SyncCompleteEvent;

    protected override void Init()
    {
        base.Init();
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_ACHIEVEMENT_INFO_RES, OnInfoRes);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ACHIEVEMENT_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnInfoRes);
    }

    /// <summary>The award of an achievement was claimed (the server granted it): the entry is done.</summary>
    public void Reward(ulong id)
    {
        BaseTaskItem item = GetBaseTaskItem(id);
        if (item != null)
        {
            item.state = BaseTaskItem.State.Completed;
        }
        NotifyChange();
    }

    /// <summary>The reply or a push: the entries are rebuilt from the table and the states.</summary>
    private void OnInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSAchievementInfoRes == null || msg.stBody.stCSAchievementInfoRes.iResult != 0)
        {
            ssLogger.LogError(string.Format("Achievement info failed: {0}", result));
            return;
        }
        CSAchievementInfoRes res = msg.stBody.stCSAchievementInfoRes;
        mTaskList.Clear();
        ListView<AchievementConf> rows = Singleton<AchievementDataManager>.GetInstance().GetAchievementList();
        for (int i = 0; i < rows.Count; i++)
        {
            AchievementItem item = new AchievementItem();
            item.data = rows[i];
            item.id = rows[i].dwID;
            item.title = StringHelper.BytesToString(rows[i].szTitle);
            item.detail = StringHelper.BytesToString(rows[i].szDetail);
            item.preID = rows[i].dwPreID;
            item.triggerCondition = (UNLOCK_TYPE_MACRO)rows[i].dwUnlockType;
            item.totalValue = rows[i].dwTotal;
            item.state = BaseTaskItem.State.Incomplete;
            for (int j = 0; res.astAchievement != null && j < res.astAchievement.Length; j++)
            {
                CSAchievementState state = res.astAchievement[j];
                if (state != null && state.wAchievementID == rows[i].dwID)
                {
                    item.currentValue = state.dwProgress;
                    item.completeTime = state.ullCompleteTime;
                    if (state.bState == 1)
                    {
                        item.state = BaseTaskItem.State.Reward;
                    }
                    else if (state.bState == 2)
                    {
                        item.state = BaseTaskItem.State.Completed;
                    }
                }
            }
            mTaskList.Add(item);
        }
        if (SyncCompleteEvent != null)
        {
            SyncCompleteEvent();
        }
        NotifyChange();
    }
}
