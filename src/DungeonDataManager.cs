using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The dungeon table (Resources/Config/DungeonInfo), read on first use.</summary>
public class DungeonDataManager : Singleton<DungeonDataManager>
{
    private const string ConfPath = "Config/DungeonInfo";

    private Dictionary<ushort, DungeonInfo> mInfos = new Dictionary<ushort, DungeonInfo>();
    private ListView<DungeonInfo> mList = new ListView<DungeonInfo>();

    public override void Init()
    {
        List<DungeonInfo> rows = ConfTable.Load<DungeonInfo>(ConfPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mInfos[rows[i].wID] = rows[i];
            mList.Add(rows[i]);
        }
    }

    /// <summary>Every row, in the table's order.</summary>
    public ListView<DungeonInfo> GetList()
    {
        return mList;
    }

    /// <summary>The row of a dungeon, or null.</summary>
    public DungeonInfo GetDungeonInfo(ushort id)
    {
        DungeonInfo info;
        return mInfos.TryGetValue(id, out info) ? info : null;
    }

    /// <summary>The row of the dungeon at that place (area, group, place in group, difficulty), or null.</summary>
    public DungeonInfo GetDungeonInfo(ushort area, byte group, byte groupIndex, byte difficulty)
    {
        foreach (DungeonInfo info in mInfos.Values)
        {
            if (info.wArea == area && info.bGroup == group && info.bGroupIndex == groupIndex && info.bDifficulty == difficulty)
            {
                return info;
            }
        }
        return null;
    }
}
