/// <summary>A friend as a friend ranking lists it.</summary>
public class HallRankFriend
{
    public RANKERTYPE rankType;
    public byte[] openID;
    public ulong ullRolaId;
    public string gameName;
    public string socialName;
    public string iconUrl;
    public uint fightValue;
    public uint faceFrameID;
    public uint profession;
    public uint resID;
    public uint level;
    /// <summary>Seconds since the friend last logged in (0: unknown).</summary>
    public ulong lastLoginTime;
    /// <summary>Seconds until a heart can be sent to the friend again.</summary>
    public uint sendTicketCDTime;
    public bool sendTicketCooling;
}
