using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The strengthen cost table (Resources/Config/EquipStrengthenConf): gold per level step and quality.</summary>
public class EquipmentStrengthenDataManager : Singleton<EquipmentStrengthenDataManager>
{
    private const string TablePath = "Config/EquipStrengthenConf";

    private DictionaryView<uint, uint> mMoney = new DictionaryView<uint, uint>();

    public override void Init()
    {
        List<EquipStrengthenConf> rows = ConfTable.Load<EquipStrengthenConf>(TablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            mMoney[Key(rows[i].wLevel, rows[i].bQuality)] = rows[i].dwMoney;
        }
    }

    /// <summary>Gold to raise an equipment of the quality from level to level + 1 (0 when the table has no such step).</summary>
    public uint GetStrengthenMoney(uint level, uint quality)
    {
        uint money;
        return mMoney.TryGetValue(Key(level, quality), out money) ? money : 0u;
    }

    /// <summary>Gold spent raising an equipment of the quality from level 0 to level.</summary>
    public uint GetStrengthenTotalMoney(uint level, uint quality)
    {
        uint total = 0u;
        for (uint i = 0; i < level; i++)
        {
            total += GetStrengthenMoney(i, quality);
        }
        return total;
    }

    private static uint Key(uint level, uint quality)
    {
        return (quality << 16) | level;
    }
}
