using PkgData;

/// <summary>The dungeon being fought: its row of the dungeon table and how it was entered.</summary>
public class Dungeon
{
    public ushort DungeonID;
    public DungeonInfo info;
    public DungeonEnterType enterType;

    public Dungeon(ushort id, DungeonInfo info, DungeonEnterType enterType)
    {
        DungeonID = id;
        this.info = info;
        this.enterType = enterType;
    }
}
