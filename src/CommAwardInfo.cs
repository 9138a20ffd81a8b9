/// <summary>
/// One award as the award boxes show it: its kind (a PkgData.DungeonAwardType value), the id of
/// the goods, the count, and a parameter (the avatar slot of a costume).
/// </summary>
public class CommAwardInfo
{
    public uint dwType;
    public uint dwID;
    public uint dwNum;
    public uint dwParam;
}
