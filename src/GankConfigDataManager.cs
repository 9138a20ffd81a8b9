using Assets.Scripts.Common;
using PkgData;

/// <summary>The gank table, read on first use.</summary>
public class GankConfigDataManager : Singleton<GankConfigDataManager>
{
    private const string Path = "Config/GankConfigData";

    private ListView<GankConfigData> mList = new ListView<GankConfigData>();

    public override void Init()
    {
        mList.AddRange(ConfTable.Load<GankConfigData>(Path));
    }

    /// <summary>The gank of a leader of that quality, or null.</summary>
    public GankConfigData GetGankConfigData(uint quality)
    {
        for (int i = 0; i < mList.Count; i++)
        {
            if (mList[i].dwQuality == quality)
            {
                return mList[i];
            }
        }
        return null;
    }
}
