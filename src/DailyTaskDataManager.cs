using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The daily task table (Resources/Config/DailyTaskConf) and its activity-points (liveness) chest
/// table (Resources/Config/LivenessAwardConf).
/// </summary>
public class DailyTaskDataManager : Singleton<DailyTaskDataManager>
{
    private const string TaskTablePath = "Config/DailyTaskConf";
    private const string AwardTablePath = "Config/LivenessAwardConf";

    private ListView<DailyTaskConf> mTasks = new ListView<DailyTaskConf>();

    private ListView<LivenessAwardConf> mAwards = new ListView<LivenessAwardConf>();

    public override void Init()
    {
        mTasks.AddRange(ConfTable.Load<DailyTaskConf>(TaskTablePath));
        mAwards.AddRange(ConfTable.Load<LivenessAwardConf>(AwardTablePath));
    }

    /// <summary>The daily tasks in table order.</summary>
    public ListView<DailyTaskConf> GetTaskList()
    {
        return mTasks;
    }

    /// <summary>The chests in table order.</summary>
    public ListView<LivenessAwardConf> GetAwardList()
    {
        return mAwards;
    }

    /// <summary>The chest of an id, or null.</summary>
    public LivenessAwardConf GetAward(ulong id)
    {
        for (int i = 0; i < mAwards.Count; i++)
        {
            if (mAwards[i].wID == id)
            {
                return mAwards[i];
            }
        }
        return null;
    }
}
