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

    private Dictionary<JUEXING_MAIN_CONTROL_DATA, uint> mMainConf = new Dictionary<JUEXING_MAIN_CONTROL_DATA, uint>();
    private Dictionary<uint, JuexingLevelConf> mLevelConf = new Dictionary<uint, JuexingLevelConf>();
    private HashSet<uint> mFusionItems = new HashSet<uint>();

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
        List<JuexingFusionItems> items = ConfTable.Load<JuexingFusionItems>(FusionItemsPath);
        for (int i = 0; i < items.Count; i++)
        {
            mFusionItems.Add(items[i].dwID);
        }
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
        return mFusionItems.Contains(itemId);
    }
}
