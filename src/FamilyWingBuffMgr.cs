using Assets.Scripts.Common;
using PkgData;

/// <summary>The properties guild wings add, from the wing tables.</summary>
public class FamilyWingBuffMgr : Singleton<FamilyWingBuffMgr>
{
    /// <summary>What reaching a quality adds, or null if the quality is not in the table.</summary>
    public ListView<FamilyWingBuff> GetBuffListOfQuality(uint quality)
    {
        WingsMainData data = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(quality);
        if (data == null)
        {
            return null;
        }
        ListView<FamilyWingBuff> list = new ListView<FamilyWingBuff>();
        AddBuffs(list, data.astBuff);
        return list;
    }

    /// <summary>What reaching a level adds, or null if the level is not in the table.</summary>
    public ListView<FamilyWingBuff> GetBuffListOfLevel(uint level)
    {
        WingsLevelData data = Singleton<FamilyWingDataLoader>.GetInstance().GetLevelData(level);
        if (data == null)
        {
            return null;
        }
        ListView<FamilyWingBuff> list = new ListView<FamilyWingBuff>();
        AddBuffs(list, data.astBuff);
        return list;
    }

    /// <summary>The sum of what qualities 1..quality add, one entry a property.</summary>
    public ListView<FamilyWingBuff> GetAccumulatedBuffsOfQuality(uint quality)
    {
        ListView<FamilyWingBuff> list = new ListView<FamilyWingBuff>();
        WingsMainData[] rows = Singleton<FamilyWingDataLoader>.GetInstance().GetMainDataConfigs();
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].dwRank <= quality)
            {
                AddBuffs(list, rows[i].astBuff);
            }
        }
        return list;
    }

    /// <summary>The sum of what levels 1..level and qualities 1..quality add, one entry a property.</summary>
    public ListView<FamilyWingBuff> GetAccumulatedBuffs(uint level, uint quality)
    {
        ListView<FamilyWingBuff> list = GetAccumulatedBuffsOfQuality(quality);
        WingsLevelData[] rows = Singleton<FamilyWingDataLoader>.GetInstance().GetLevelDataConfigs();
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].wLevel <= level)
            {
                AddBuffs(list, rows[i].astBuff);
            }
        }
        return list;
    }

    private static void AddBuffs(ListView<FamilyWingBuff> list, WingsBuffItem[] buffs)
    {
        for (int i = 0; buffs != null && i < buffs.Length; i++)
        {
            BattleEnum.FightProType type = (BattleEnum.FightProType)buffs[i].bType;
            bool merged = false;
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].type == type)
                {
                    list[j].value += buffs[i].iValue;
                    merged = true;
                    break;
                }
            }
            if (!merged)
            {
                list.Add(new FamilyWingBuff(type, buffs[i].iValue));
            }
        }
    }
}
