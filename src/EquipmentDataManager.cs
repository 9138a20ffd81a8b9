using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The equipment table (Resources/Config/EquipDetailConf), by equipment id and by fragment id.</summary>
public class EquipmentDataManager : Singleton<EquipmentDataManager>
{
    private const string TablePath = "Config/EquipDetailConf";

    private ListView<EquipDetailConf> mList = new ListView<EquipDetailConf>();
    private DictionaryView<uint, EquipDetailConf> mById = new DictionaryView<uint, EquipDetailConf>();
    private DictionaryView<int, EquipDetailConf> mByPieceId = new DictionaryView<int, EquipDetailConf>();

    public override void Init()
    {
        List<EquipDetailConf> rows = ConfTable.Load<EquipDetailConf>(TablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            mList.Add(rows[i]);
            mById[rows[i].wID] = rows[i];
            if (rows[i].iPieceId != 0)
            {
                mByPieceId[rows[i].iPieceId] = rows[i];
            }
        }
    }

    /// <summary>The row of an equipment, or null.</summary>
    public EquipDetailConf GetData(uint id)
    {
        EquipDetailConf conf;
        return mById.TryGetValue(id, out conf) ? conf : null;
    }

    /// <summary>The equipment that a fragment item forges, or null.</summary>
    public EquipDetailConf GetDatabyPieceID(int pieceId)
    {
        EquipDetailConf conf;
        return mByPieceId.TryGetValue(pieceId, out conf) ? conf : null;
    }

    /// <summary>Every equipment row, in table order.</summary>
    public ListView<EquipDetailConf> GetList()
    {
        return mList;
    }
}
