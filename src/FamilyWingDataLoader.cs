using Assets.Scripts.Common;
using PkgData;

/// <summary>The guild wing tables, read on first use.</summary>
public class FamilyWingDataLoader : Singleton<FamilyWingDataLoader>
{
    private const string MainDataPath = "Config/WingsMainData";

    private WingsMainData[] mMainData;

    public override void Init()
    {
        mMainData = ConfTable.Load<WingsMainData>(MainDataPath).ToArray();
    }

    /// <summary>The wing of each quality, in table order.</summary>
    public WingsMainData[] GetMainDataConfigs()
    {
        return mMainData;
    }
}
