using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The awakening config tables (Resources/Config/JuexingMainConf by key, JuexingLevelConf by level,
/// JuexingFusionItems).
/// </summary>
public class JuexingDataManager : Singleton<JuexingDataManager>
{
    private const string MainConfPath = "Config/JuexingMainConf";
    private const string LevelConfPath = "Config/JuexingLevelConf";
    private const string FusionItemsPath = "Config/JuexingFusionItems";
    private const string FusionPath = "Config/JuexingFusion";
    private const string BuffPath = "Config/JuexingBuff";

    private Dictionary<JUEXING_MAIN_CONTROL_DATA, uint> mMainConf = new Dictionary<JUEXING_MAIN_CONTROL_DATA, uint>();
    private Dictionary<uint, JuexingLevelConf> mLevelConf = new Dictionary<uint, JuexingLevelConf>();
    private JuexingFusionItems[] mFusionInputItems = new JuexingFusionItems[0];
    private JuexingFusion[] mFusionData = new JuexingFusion[0];
    private List<JuexingBuff> mBuffs = new List<JuexingBuff>();

    public override void Init()
    {
        List<JuexingMainConf> rows = ConfTable.Load<JuexingMainConf>(MainConfPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mMainConf[rows[i].eKey] = rows[i].dwValue;
        }
        List<JuexingLevelConf> levels = ConfTable.Load<JuexingLevelConf>(LevelConfPath);
        for (int i = 0; i < levels.Count; i++)
        {
            mLevelConf[levels[i].wLevel] = levels[i];
        }
        mFusionInputItems = ConfTable.Load<JuexingFusionItems>(FusionItemsPath).ToArray();
        mFusionData = ConfTable.Load<JuexingFusion>(FusionPath).ToArray();
        mBuffs = ConfTable.Load<JuexingBuff>(BuffPath);
    }

    /// <summary>The value of a main config key, or 0 when the table does not give it.</summary>
    public uint GetMainConfUintVal(JUEXING_MAIN_CONTROL_DATA key)
    {
        uint val;
        return mMainConf.TryGetValue(key, out val) ? val : 0u;
    }

    /// <summary>The cost of raising the awakening from a level, or null when the table has none.</summary>
    public JuexingLevelConf GetLevelConf(uint level)
    {
        JuexingLevelConf conf;
        mLevelConf.TryGetValue(level, out conf);
        return conf;
    }

    /// <summary>Whether the guild factory's awakening fusion makes an item.</summary>
    public bool IsFusionItem(uint itemId)
    {
        return itemId != 0 && itemId == GetMainConfUintVal(JUEXING_MAIN_CONTROL_DATA.JUEXING_FUSION_OUTPUT_ITEM_ID);
    }

    /// <summary>The items one awakening fusion takes.</summary>
    public JuexingFusionItems[] GetFusionInputItems()
    {
        return mFusionInputItems;
    }

    /// <summary>The fusion's limits and costs for each factory level, in table order.</summary>
    public JuexingFusion[] GetFusionDataConfigs()
    {
        return mFusionData;
    }

    /// <summary>The fusion's limits and costs at a factory level, or null when the table has none.</summary>
    public JuexingFusion GetFusionData(uint buildingLevel)
    {
        for (int i = 0; i < mFusionData.Length; i++)
        {
            if (mFusionData[i].dwFamilyBuildingLevel == buildingLevel)
            {
                return mFusionData[i];
            }
        }
        return null;
    }

    /// <summary>The bonuses of a character (its table ID and role type) at an awakening level, or null.</summary>
    public JuexingBuff GetOneBuffConf(uint characterID, uint juexingLevel, Character.RoleType roleType)
    {
        for (int i = 0; i < mBuffs.Count; i++)
        {
            JuexingBuff row = mBuffs[i];
            if (row.dwCharacterID == characterID && row.dwLevel == juexingLevel && row.bRoleType == (byte)roleType)
            {
                return row;
            }
        }
        return null;
    }
}
