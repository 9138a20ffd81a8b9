using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The summon beast config tables (Resources/Config/SummonBeastData, SummonBeastCreature,
/// SummonBeastSkill, SummonBeastUpgrade, RobChancePurchase) and what a level costs.
/// </summary>
public class SummonBeastDataManager : Singleton<SummonBeastDataManager>
{
    private const string DataPath = "Config/SummonBeastData";
    private const string CreaturePath = "Config/SummonBeastCreature";
    private const string SkillPath = "Config/SummonBeastSkill";
    private const string UpgradePath = "Config/SummonBeastUpgrade";
    private const string RobChancePurchasePath = "Config/RobChancePurchase";
    private const string SkillGroupPath = "Config/SummonBeastSkillGroup";

    private List<uint> mTypeList = new List<uint>();
    private Dictionary<uint, SummonBeastData> mDatas = new Dictionary<uint, SummonBeastData>();
    private Dictionary<uint, SummonBeastCreature> mCreatures = new Dictionary<uint, SummonBeastCreature>();
    private Dictionary<uint, SummonBeastSkill> mSkills = new Dictionary<uint, SummonBeastSkill>();
    private Dictionary<uint, Dictionary<uint, SummonBeastUpgrade>> mUpgrades = new Dictionary<uint, Dictionary<uint, SummonBeastUpgrade>>();
    private Dictionary<uint, uint> mMaxLevels = new Dictionary<uint, uint>();
    private Dictionary<uint, RobChancePurchase> mRobChancePurchases = new Dictionary<uint, RobChancePurchase>();
    private List<SkillGroupConf> mSkillGroups = new List<SkillGroupConf>();

    public override void Init()
    {
        List<SummonBeastData> datas = ConfTable.Load<SummonBeastData>(DataPath);
        for (int i = 0; i < datas.Count; i++)
        {
            if (!mDatas.ContainsKey(datas[i].dwID))
            {
                mTypeList.Add(datas[i].dwID);
            }
            mDatas[datas[i].dwID] = datas[i];
        }
        List<SummonBeastCreature> creatures = ConfTable.Load<SummonBeastCreature>(CreaturePath);
        for (int i = 0; i < creatures.Count; i++)
        {
            mCreatures[creatures[i].wID] = creatures[i];
        }
        List<SummonBeastSkill> skills = ConfTable.Load<SummonBeastSkill>(SkillPath);
        for (int i = 0; i < skills.Count; i++)
        {
            mSkills[skills[i].dwID] = skills[i];
        }
        List<SummonBeastUpgrade> upgrades = ConfTable.Load<SummonBeastUpgrade>(UpgradePath);
        for (int i = 0; i < upgrades.Count; i++)
        {
            SummonBeastUpgrade row = upgrades[i];
            Dictionary<uint, SummonBeastUpgrade> levels;
            if (!mUpgrades.TryGetValue(row.dwSummonBeastID, out levels))
            {
                levels = new Dictionary<uint, SummonBeastUpgrade>();
                mUpgrades[row.dwSummonBeastID] = levels;
            }
            levels[row.dwLevel] = row;
            uint max;
            if (!mMaxLevels.TryGetValue(row.dwSummonBeastID, out max) || row.dwLevel > max)
            {
                mMaxLevels[row.dwSummonBeastID] = row.dwLevel;
            }
        }
        List<RobChancePurchase> purchases = ConfTable.Load<RobChancePurchase>(RobChancePurchasePath);
        for (int i = 0; i < purchases.Count; i++)
        {
            mRobChancePurchases[purchases[i].dwTimes] = purchases[i];
        }
        mSkillGroups = ConfTable.Load<SkillGroupConf>(SkillGroupPath);
    }

    /// <summary>The ids of every summon beast, in table order.</summary>
    public List<uint> GetTypeList()
    {
        return mTypeList;
    }

    public SummonBeastData GetSummonBeastData(uint id)
    {
        SummonBeastData data;
        mDatas.TryGetValue(id, out data);
        return data;
    }

    /// <summary>The creature row of a beast, or null.</summary>
    public SummonBeastCreature GetSummonBeastCreature(uint id)
    {
        SummonBeastCreature creature;
        mCreatures.TryGetValue(id, out creature);
        return creature;
    }

    /// <summary>A summon beast skill row, or null.</summary>
    public SummonBeastSkill GetSummonBeastSkill(uint id)
    {
        SummonBeastSkill skill;
        mSkills.TryGetValue(id, out skill);
        return skill;
    }

    /// <summary>The cost of reaching that level of the beast, or null when the table has none.</summary>
    public SummonBeastUpgrade GetSummonBeastUpgrade(uint id, uint level)
    {
        Dictionary<uint, SummonBeastUpgrade> levels;
        SummonBeastUpgrade upgrade = null;
        if (mUpgrades.TryGetValue(id, out levels))
        {
            levels.TryGetValue(level, out upgrade);
        }
        return upgrade;
    }

    /// <summary>The highest level the upgrade table gives the beast (0 when it gives none).</summary>
    public uint GetSummonBeastMaxLevel(uint id)
    {
        uint max;
        return mMaxLevels.TryGetValue(id, out max) ? max : 0u;
    }

    /// <summary>The gold reaching that level costs (0 when the table has no such level).</summary>
    public uint GetSummonBeastCostMoney(uint id, uint level)
    {
        SummonBeastUpgrade upgrade = GetSummonBeastUpgrade(id, level);
        return upgrade == null ? 0u : upgrade.dwCostMoney;
    }

    /// <summary>
    /// Whether the backpack holds every fragment reaching that level costs; false when the table has
    /// no such level.
    /// </summary>
    public bool CheckSummonBeastMaterialEnough(uint id, uint level)
    {
        SummonBeastUpgrade upgrade = GetSummonBeastUpgrade(id, level);
        if (upgrade == null)
        {
            return false;
        }
        for (int i = 0; i < upgrade.astFragment.Length; i++)
        {
            SummonBeastFragmentItem item = upgrade.astFragment[i];
            if (item != null && item.dwID != 0 && GetFragmentNum(item.dwID) < item.dwNum)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Whether the backpack holds any of the fragments summoning the beast (level 1) costs.</summary>
    public bool CheckSummonBeastMaterialOwn(uint id)
    {
        SummonBeastUpgrade upgrade = GetSummonBeastUpgrade(id, 1u);
        if (upgrade == null)
        {
            return false;
        }
        for (int i = 0; i < upgrade.astFragment.Length; i++)
        {
            SummonBeastFragmentItem item = upgrade.astFragment[i];
            if (item != null && item.dwID != 0 && GetFragmentNum(item.dwID) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Takes the fragments reaching that level cost out of the backpack.</summary>
    public void CostItem(uint id, uint level)
    {
        SummonBeastUpgrade upgrade = GetSummonBeastUpgrade(id, level);
        if (upgrade == null)
        {
            return;
        }
        for (int i = 0; i < upgrade.astFragment.Length; i++)
        {
            SummonBeastFragmentItem item = upgrade.astFragment[i];
            if (item != null && item.dwID != 0 && item.dwNum != 0)
            {
                MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem(item.dwID, item.dwNum);
            }
        }
    }

    /// <summary>The price of the times-th purchase of raid attempts today, or null when there is none.</summary>
    public RobChancePurchase GetRobChancePurchase(uint times)
    {
        RobChancePurchase purchase;
        mRobChancePurchases.TryGetValue(times, out purchase);
        return purchase;
    }

    private uint GetFragmentNum(uint itemId)
    {
        return MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(itemId, BaseGoods.GoodsType.kSummonChip);
    }

    /// <summary>What a summon beast skill does at a beast level, or null.</summary>
    public SkillGroupConf GetSkillGroupConf(uint skillID, uint level)
    {
        for (int i = 0; i < mSkillGroups.Count; i++)
        {
            if (mSkillGroups[i].dwSkillID == skillID && mSkillGroups[i].dwLevel == level)
            {
                return mSkillGroups[i];
            }
        }
        return null;
    }
}
