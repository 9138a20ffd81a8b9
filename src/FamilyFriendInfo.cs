/// <summary>A friend who can be invited to found a guild.</summary>
public class FamilyFriendInfo
{
    public ulong roleId;
    public string roleName;
    /// <summary>The friend's name in the social (QQ/WeChat) account.</summary>
    public string socialName;
    public string iconUrl;
    public uint faceFrameId;
    public uint level;
    public uint fightPoint;
    /// <summary>The character (profession) id.</summary>
    public uint profession;
}
