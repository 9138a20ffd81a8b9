using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>The awakening config tables (Resources/Config/JuexingMainConf), looked up by key.</summary>
public class JuexingDataManager : Singleton<JuexingDataManager>
{
    private const string MainConfPath = "Config/JuexingMainConf";

    private Dictionary<JUEXING_MAIN_CONTROL_DATA, uint> mMainConf = new Dictionary<JUEXING_MAIN_CONTROL_DATA, uint>();

    public override void Init()
    {
        List<JuexingMainConf> rows = ConfTable.Load<JuexingMainConf>(MainConfPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mMainConf[rows[i].eKey] = rows[i].dwValue;
        }
    }

    /// <summary>The value of a main config key, or 0 when the table does not give it.</summary>
    public uint GetMainConfUintVal(JUEXING_MAIN_CONTROL_DATA key)
    {
        uint val;
        return mMainConf.TryGetValue(key, out val) ? val : 0u;
    }
}
