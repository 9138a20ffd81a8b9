using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>The game's constants (Resources/Config/ConstantValueConf), looked up by key.</summary>
public class GlobalConstantDataManager : Singleton<GlobalConstantDataManager>
{
    private const string ConfPath = "Config/ConstantValueConf";

    private Dictionary<CONF_CONSTANT_VALUE_ID_MACRO, uint> mValues = new Dictionary<CONF_CONSTANT_VALUE_ID_MACRO, uint>();

    public override void Init()
    {
        List<ConstantValueConf> rows = ConfTable.Load<ConstantValueConf>(ConfPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mValues[rows[i].eKey] = rows[i].dwValue;
        }
    }

    /// <summary>The value of a constant, or 0 when the table does not give it.</summary>
    public uint GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO id)
    {
        uint val;
        return mValues.TryGetValue(id, out val) ? val : 0u;
    }
}
