using Assets.Scripts.Common;
using PkgData;

/// <summary>The achievement table (Resources/Config/AchievementConf).</summary>
public class AchievementDataManager : Singleton<AchievementDataManager>
{
    private const string TablePath = "Config/AchievementConf";

    private ListView<AchievementConf> mRows = new ListView<AchievementConf>();

    public override void Init()
    {
        mRows.AddRange(ConfTable.Load<AchievementConf>(TablePath));
    }

    /// <summary>The achievements in table order.</summary>
    public ListView<AchievementConf> GetAchievementList()
    {
        return mRows;
    }

    /// <summary>The row of an id, or null.</summary>
    public AchievementConf GetAchievement(ulong id)
    {
        for (int i = 0; i < mRows.Count; i++)
        {
            if (mRows[i].dwID == id)
            {
                return mRows[i];
            }
        }
        return null;
    }

    /// <summary>The awards of an achievement, or null when the table has no such achievement.</summary>
    public AchievmentAwardItem[] GetAward(ulong id)
    {
        AchievementConf row = GetAchievement(id);
        return row != null ? row.astAward : null;
    }
}
