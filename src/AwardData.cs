using PkgData;

/// <summary>
/// One award of an award table row (dungeon award boxes, task awards): what kind it is, its
/// parameters (for items, equipment and heroes param[0] is the id and param[1] the count; for a
/// random award param[0] is the award box to draw from and param[1] how many to draw) and its
/// weight in a weighted random pick.
/// </summary>
public class AwardData
{
    public DungeonAwardType type;

    public int[] param = new int[0];

    /// <summary>Weight of this award when one is drawn at random from its box.</summary>
    public int probility;
}
