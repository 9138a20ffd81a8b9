using Assets.Scripts.Common;
using PkgData;

/// <summary>The guild wing tables, read on first use.</summary>
public class FamilyWingDataLoader : Singleton<FamilyWingDataLoader>
{
    private const string MainDataPath = "Config/WingsMainData";
    private const string LevelDataPath = "Config/WingsLevelData";
    private const string SettingDataPath = "Config/WingsSettingData";

    private WingsMainData[] mMainData;
    private WingsLevelData[] mLevelData;
    private WingsSettingData mSetting;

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
}
