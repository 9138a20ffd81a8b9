/// <summary>A player shown in the friend screens (a recommendation, a search result, an invite).</summary>
public class Friend
{
    public byte[] openID;
    /// <summary>The role id.</summary>
    public ulong code;
    /// <summary>The player's social (platform) name.</summary>
    public string name;
    public string roleName;
    public string iconUrl;
    public uint battlePower;
    public uint faceFrameID;
    public PkgData.CharacterProfessionType profession;
    public uint level;
}
