using Assets.Scripts.Common;
using PkgData;

/// <summary>The activity-points (liveness) chest table of the daily tasks (Resources/Config/LivenessAwardConf).</summary>
public class DailyTaskDataManager : Singleton<DailyTaskDataManager>
{
    private const string AwardTablePath = "Config/LivenessAwardConf";

    private ListView<LivenessAwardConf> mAwards = new ListView<LivenessAwardConf>();

    public override void Init()
    {
        mAwards.AddRange(ConfTable.Load<LivenessAwardConf>(AwardTablePath));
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
