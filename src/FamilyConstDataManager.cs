using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The guild config tables: the founding row (createData, Config/FamilyCreate), the guild constants
/// (Config/FamilyConst), the building levels (Config/FamilyBuildUpgrade) and the rest room levels
/// (Config/FamilyHouseUpgrade).
/// </summary>
public class FamilyConstDataManager : Singleton<FamilyConstDataManager>
{
    private const string FamilyCreatePath = "Config/FamilyCreate";

    private const string FamilyConstPath = "Config/FamilyConst";
    private const string BuildUpgradePath = "Config/FamilyBuildUpgrade";
    private const string HouseUpgradePath = "Config/FamilyHouseUpgrade";
    private const string LevelPath = "Config/FamilyLevel";

    public FamilyCreateData createData;

    /// <summary>The rest room levels, in table order.</summary>
    public FamilyHouseUpgradeData[] houseUpgradeDatas;

    private Dictionary<PkgCS.FAMILY_CONST_TYPE, uint> mConstValues = new Dictionary<PkgCS.FAMILY_CONST_TYPE, uint>();
    private List<FamilyBuildUpgradeData> mBuildUpgradeDatas = new List<FamilyBuildUpgradeData>();
    private List<FamilyLevelData> mLevelDatas = new List<FamilyLevelData>();

    /// <summary>
    /// Reads the founding table: one "name<TAB>value" a line (lines starting with # are comments);
    /// the value of FamilyBuildings is a list of id:level pairs separated by commas.
    /// </summary>
    public override void Init()
    {
        TextAsset table = Resources.Load(FamilyCreatePath, typeof(TextAsset)) as TextAsset;
        if (table == null)
        {
            ssLogger.LogError("FamilyCreate table not found");
            return;
        }
        FamilyCreateData data = new FamilyCreateData();
        string[] lines = table.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] cols = line.Split('\t');
            string value = cols.Length > 1 ? cols[1].Trim() : string.Empty;
            switch (cols[0].Trim())
            {
                case "SignMemberCount":
                    data.bSignMemberCount = byte.Parse(value);
                    break;
                case "SignMemberLevel":
                    data.wSignMemberLevel = ushort.Parse(value);
                    break;
                case "FamilyCreatingTime":
                    data.dwFamilyCreatingTime = uint.Parse(value);
                    break;
                case "DiamondCost":
                    data.wDiamondCost = ushort.Parse(value);
                    break;
                case "MoneyCost":
                    data.dwMoneyCost = uint.Parse(value);
                    break;
                case "FamilyBuildings":
                    List<FamilyInitBuildData> builds = new List<FamilyInitBuildData>();
                    string[] pairs = value.Split(',');
                    for (int j = 0; j < pairs.Length; j++)
                    {
                        string[] pair = pairs[j].Split(':');
                        if (pair.Length == 2)
                        {
                            FamilyInitBuildData build = new FamilyInitBuildData();
                            build.dwID = uint.Parse(pair[0].Trim());
                            build.dwLevel = uint.Parse(pair[1].Trim());
                            builds.Add(build);
                        }
                    }
                    data.astFamilyBuildings = builds.ToArray();
                    break;
            }
        }
        createData = data;

        List<FamilyConstData> consts = ConfTable.Load<FamilyConstData>(FamilyConstPath);
        for (int i = 0; i < consts.Count; i++)
        {
            mConstValues[consts[i].eKey] = consts[i].dwValue;
        }
        mBuildUpgradeDatas = ConfTable.Load<FamilyBuildUpgradeData>(BuildUpgradePath);
        houseUpgradeDatas = ConfTable.Load<FamilyHouseUpgradeData>(HouseUpgradePath).ToArray();
        mLevelDatas = ConfTable.Load<FamilyLevelData>(LevelPath);
    }

    /// <summary>A guild constant, or 0 when the table does not give it.</summary>
    public uint GetConstantValue(PkgCS.FAMILY_CONST_TYPE type)
    {
        uint val;
        return mConstValues.TryGetValue(type, out val) ? val : 0u;
    }

    /// <summary>The row of a building (a FAMILY_BUILD_TYPE_INDEX value) at a level, or null (callers pass a building's level + 1 as an int).</summary>
    public FamilyBuildUpgradeData GetBuildUpgradeData(uint buildType, long level)
    {
        for (int i = 0; i < mBuildUpgradeDatas.Count; i++)
        {
            if (mBuildUpgradeDatas[i].dwBuildType == buildType && mBuildUpgradeDatas[i].dwLevel == level)
            {
                return mBuildUpgradeDatas[i];
            }
        }
        return null;
    }

    /// <summary>All the levels of a building, in table order.</summary>
    public ListView<FamilyBuildUpgradeData> GetBuildUpgradeDataList(uint buildType)
    {
        ListView<FamilyBuildUpgradeData> list = new ListView<FamilyBuildUpgradeData>();
        for (int i = 0; i < mBuildUpgradeDatas.Count; i++)
        {
            if (mBuildUpgradeDatas[i].dwBuildType == buildType)
            {
                list.Add(mBuildUpgradeDatas[i]);
            }
        }
        return list;
    }

    /// <summary>The guild level a building needs to reach the level; 0 when the table has no such row.</summary>
    public uint GetUpNeedFamilyLevelByBuildLevel(uint level, uint buildType)
    {
        FamilyBuildUpgradeData data = GetBuildUpgradeData(buildType, level);
        return data != null ? data.dwUpNeedFamilyLevel : 0u;
    }

    /// <summary>The highest level of a building that a guild of the level may have (0: none).</summary>
    public int GetBuildingMaxLevel(uint familyLevel, uint buildType)
    {
        uint max = 0;
        for (int i = 0; i < mBuildUpgradeDatas.Count; i++)
        {
            FamilyBuildUpgradeData data = mBuildUpgradeDatas[i];
            if (data.dwBuildType == buildType && data.dwUpNeedFamilyLevel <= familyLevel && data.dwLevel > max)
            {
                max = data.dwLevel;
            }
        }
        return (int)max;
    }

    /// <summary>The rest room row of a level, or null.</summary>
    public FamilyHouseUpgradeData GetRestRoomInfo(uint level)
    {
        for (int i = 0; houseUpgradeDatas != null && i < houseUpgradeDatas.Length; i++)
        {
            if (houseUpgradeDatas[i].dwLevel == level)
            {
                return houseUpgradeDatas[i];
            }
        }
        return null;
    }

    /// <summary>What reaching a guild level costs, or null when the table has no such level.</summary>
    public FamilyLevelData GetLevelData(long level)
    {
        for (int i = 0; i < mLevelDatas.Count; i++)
        {
            if (mLevelDatas[i].dwLevel == level)
            {
                return mLevelDatas[i];
            }
        }
        return null;
    }

    /// <summary>Whether a guild level is the table's top one (no next level to upgrade to).</summary>
    public bool IsTopLevel(uint level)
    {
        return GetLevelData(level + 1) == null;
    }
}

