/// <summary>How a dungeon is entered.</summary>
public enum DungeonEnterType
{
    NORMAL,
    /// <summary>The newbie dungeon of a new role.</summary>
    NewbieFighting,
    /// <summary>The team PVE map's fight.</summary>
    TEAMPVE,
}
