/// <summary>A blocked player as the block list shows it.</summary>
public class Block
{
    public string openID;
    public ulong code;
    public string roleName;
    public string iconUrl;
    public uint battlePower;
    public uint faceFrameID;
    public uint profession;
    public uint level;
}
