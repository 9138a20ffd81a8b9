using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// A summon beast: one the player owns (kept by SummonBeastManager) or one only shown, with its
/// level, its rows of the config tables, its skills and today's use of its active skill.
/// </summary>
public class SummonBeast : BaseGoods
{
    public uint summonBeastId;
    public uint Level;
    public string desc = string.Empty;

    /// <summary>Its row of the summon beast table; null when the table has no such id.</summary>
    public SummonBeastData summonBeastData;

    /// <summary>Its creature row (talk line in the hall); null when the table has none.</summary>
    public SummonBeastCreature data;

    /// <summary>Its skills, the active one first.</summary>
    public ListView<Skill> SkillList = new ListView<Skill>();

    /// <summary>How many levels it has been given for diamonds today.</summary>
    public uint diamondStrengthTime;

    /// <summary>How many times its active skill has been used today.</summary>
    public uint skillUseCount;

    /// <summary>When (server seconds) its active skill's cooldown ends.</summary>
    public ulong skillCDEndTime;

    public SummonBeast(uint id) : this(id, 1u)
    {
    }

    public SummonBeast(uint id, uint level)
    {
        this.id = id;
        num = 1;
        summonBeastId = id;
        Level = level;
        summonBeastData = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastData(id);
        data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastCreature(id);
        if (summonBeastData != null)
        {
            name = StringHelper.BytesToString(summonBeastData.szName);
            desc = StringHelper.BytesToString(summonBeastData.szDesc);
            icon = StringHelper.BytesToString(summonBeastData.szIcon);
            for (int i = 0; i < summonBeastData.adwSkillID.Length; i++)
            {
                SummonBeastSkill conf = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastSkill(summonBeastData.adwSkillID[i]);
                Skill skill = new Skill();
                skill.id = summonBeastData.adwSkillID[i];
                if (conf != null)
                {
                    skill.Name = StringHelper.BytesToString(conf.szName);
                    skill.Describe = StringHelper.BytesToString(conf.szDesc);
                    skill.SkillTexture = MonoSingleton<ResourceLoader>.GetInstance().LoadObject("Icon/Skill/" + StringHelper.BytesToString(conf.szIcon)) as Texture;
                }
                SkillList.Add(skill);
            }
            RefreshSkillGroups();
        }
    }

    /// <summary>Gives each skill its row for the beast's level.</summary>
    private void RefreshSkillGroups()
    {
        for (int i = 0; i < SkillList.Count; i++)
        {
            SkillGroupConf conf = Singleton<SummonBeastDataManager>.GetInstance().GetSkillGroupConf(SkillList[i].id, Level);
            SkillList[i].SkillGroup = conf == null ? null : new SkillGroup(conf);
        }
    }

    public override uint GetQuality()
    {
        return summonBeastData == null ? 0u : summonBeastData.wQuality;
    }

    public override string GetDesc()
    {
        return desc;
    }

    /// <summary>Raises it one level.</summary>
    public void LevelUp()
    {
        Level++;
        RefreshSkillGroups();
    }

    /// <summary>How many times its active skill has been used today.</summary>
    public uint GetSkillUseCount()
    {
        return skillUseCount;
    }

    /// <summary>How many times a day its active skill may be used.</summary>
    public uint GetSkillTotalCount()
    {
        return summonBeastData == null ? 0u : summonBeastData.dwSkillDailyCount;
    }

    /// <summary>Seconds left of its active skill's cooldown (0 when ready).</summary>
    public uint GetSkillCD()
    {
        ulong now = HeartBeat.Instance.CurrentServerSec;
        return skillCDEndTime > now ? (uint)(skillCDEndTime - now) : 0u;
    }
}
