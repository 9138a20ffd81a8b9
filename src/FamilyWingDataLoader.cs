using Assets.Scripts.Common;
using PkgData;

/// <summary>The guild wing tables, read on first use.</summary>
public class FamilyWingDataLoader : Singleton<FamilyWingDataLoader>
{
    private const string MainDataPath = "Config/WingsMainData";
    private const string LevelDataPath = "Config/WingsLevelData";
    private const string SettingDataPath = "Config/WingsSettingData";
    private const string HallDataPath = "Config/WingsHallData";
    private const string FusionFormulaDataPath = "Config/WingsFusionFormulaData";

    private WingsMainData[] mMainData;
    private WingsLevelData[] mLevelData;
    private WingsSettingData mSetting;
    private WingsHallData[] mItemFusionBase;
    private WingsFusionFormulaData[] mItemFusionFormula;

    public override void Init()
    {
        mMainData = ConfTable.Load<WingsMainData>(MainDataPath).ToArray();
        mLevelData = ConfTable.Load<WingsLevelData>(LevelDataPath).ToArray();
        WingsSettingData[] settings = ConfTable.Load<WingsSettingData>(SettingDataPath).ToArray();
        mSetting = settings.Length > 0 ? settings[0] : new WingsSettingData();
    }

    /// <summary>The wing of each quality, in table order.</summary>
    public WingsMainData[] GetMainDataConfigs()
    {
        return mMainData;
    }

    /// <summary>The row of a quality, or null.</summary>
    public WingsMainData GetMainData(uint quality)
    {
        for (int i = 0; i < mMainData.Length; i++)
        {
            if (mMainData[i].dwRank == quality)
            {
                return mMainData[i];
            }
        }
        return null;
    }

    /// <summary>Every wing level, in table order.</summary>
    public WingsLevelData[] GetLevelDataConfigs()
    {
        return mLevelData;
    }

    /// <summary>The row of a level, or null.</summary>
    public WingsLevelData GetLevelData(uint level)
    {
        for (int i = 0; i < mLevelData.Length; i++)
        {
            if (mLevelData[i].wLevel == level)
            {
                return mLevelData[i];
            }
        }
        return null;
    }

    public WingsSettingData GetSetting()
    {
        return mSetting;
    }

    /// <summary>Reads the wing hall's fusion table (one row a hall level).</summary>
    public void LoadItemFusionBaseConfigs()
    {
        mItemFusionBase = ConfTable.Load<WingsHallData>(HallDataPath).ToArray();
    }

    /// <summary>The rows read by LoadItemFusionBaseConfigs, or null before it.</summary>
    public WingsHallData[] GetItemFusionBaseConfigs()
    {
        return mItemFusionBase;
    }

    /// <summary>Reads the fusion formulas (the base one first, then the advanced one).</summary>
    public void LoadItemFusionFormulaConfigs()
    {
        mItemFusionFormula = ConfTable.Load<WingsFusionFormulaData>(FusionFormulaDataPath).ToArray();
    }

    /// <summary>The rows read by LoadItemFusionFormulaConfigs, or null before it.</summary>
    public WingsFusionFormulaData[] GetItemFusionFormulaConfigs()
    {
        return mItemFusionFormula;
    }
}
