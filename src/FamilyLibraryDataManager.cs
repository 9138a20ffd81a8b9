using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The guild library skill table (Config/FamilyLibrarySkill): the rows by skill id, then by level,
/// in table order of the skill ids.
/// </summary>
public class FamilyLibraryDataManager : Singleton<FamilyLibraryDataManager>
{
    private const string SkillTablePath = "Config/FamilyLibrarySkill";

    /// <summary>The time one speed-up takes off an upgrade (as UIQuickenUpgradePanel.secondsPerQuicken).</summary>
    private const uint SecondsPerSpeedUp = 3600;

    private Dictionary<uint, Dictionary<uint, FamilyLibrarySkillConf>> mSkills = new Dictionary<uint, Dictionary<uint, FamilyLibrarySkillConf>>();

    public override void Init()
    {
        List<FamilyLibrarySkillConf> rows = ConfTable.Load<FamilyLibrarySkillConf>(SkillTablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            Dictionary<uint, FamilyLibrarySkillConf> levels;
            if (!mSkills.TryGetValue(rows[i].dwID, out levels))
            {
                levels = new Dictionary<uint, FamilyLibrarySkillConf>();
                mSkills[rows[i].dwID] = levels;
            }
            levels[rows[i].dwLevel] = rows[i];
        }
    }

    /// <summary>Every skill: its levels by level number.</summary>
    public Dictionary<uint, Dictionary<uint, FamilyLibrarySkillConf>> GetFamilyLibrarySkillAllData()
    {
        return mSkills;
    }

    /// <summary>The levels of a skill by level number (empty for an unknown skill).</summary>
    public Dictionary<uint, FamilyLibrarySkillConf> GetFamilyLibrarySkillDataById(uint id)
    {
        Dictionary<uint, FamilyLibrarySkillConf> levels;
        return mSkills.TryGetValue(id, out levels) ? levels : new Dictionary<uint, FamilyLibrarySkillConf>();
    }

    /// <summary>The row of a skill at a level, or null.</summary>
    public FamilyLibrarySkillConf GetFamilyLibrarySkillDataByIdAndLevel(uint id, uint level)
    {
        FamilyLibrarySkillConf conf;
        return GetFamilyLibrarySkillDataById(id).TryGetValue(level, out conf) ? conf : null;
    }

    /// <summary>The skill's name (from its level 1 row); empty for an unknown skill.</summary>
    public string GetSkillNameById(uint id)
    {
        FamilyLibrarySkillConf conf = GetFamilyLibrarySkillDataByIdAndLevel(id, 1);
        return conf != null ? StringHelper.BytesToString(conf.szName) : string.Empty;
    }

    /// <summary>
    /// The diamonds that finish an upgrade to the level with leftTime seconds to go: one speed-up
    /// price per SecondsPerSpeedUp started (0 for an unknown row).
    /// </summary>
    public uint CountSpeedUpDiamond(uint id, uint level, uint leftTime)
    {
        FamilyLibrarySkillConf conf = GetFamilyLibrarySkillDataByIdAndLevel(id, level);
        if (conf == null)
        {
            return 0;
        }
        ulong times = ((ulong)leftTime + SecondsPerSpeedUp - 1) / SecondsPerSpeedUp;
        ulong diamonds = times * conf.dwSpeedCostDiamond;
        return diamonds > uint.MaxValue ? uint.MaxValue : (uint)diamonds;
    }
}
