using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The award box table (Resources/Config/DungeonAward): what a box (a lottery box, a dungeon drop) holds.</summary>
public class DungeonAwardDataManager : Singleton<DungeonAwardDataManager>
{
    private const string ConfPath = "Config/DungeonAward";

    private List<DungeonAwardConf> mRows = new List<DungeonAwardConf>();

    public override void Init()
    {
        mRows.AddRange(ConfTable.Load<DungeonAwardConf>(ConfPath));
    }

    /// <summary>The awards of the box, in table order, as a new list the caller may change; null when the box has none.</summary>
    public ListView<AwardData> GetDungeonAwardData(uint boxID)
    {
        ListView<AwardData> list = null;
        for (int i = 0; i < mRows.Count; i++)
        {
            DungeonAwardConf row = mRows[i];
            if (row.dwBoxID != boxID)
            {
                continue;
            }
            AwardData award = new AwardData();
            award.type = (DungeonAwardType)row.iType;
            award.param = (int[])row.aiParam.Clone();
            award.probility = row.iProbility;
            if (list == null)
            {
                list = new ListView<AwardData>();
            }
            list.Add(award);
        }
        return list;
    }
}
