/// <summary>What the player detail panel starts from: who the player is and what is known of them.</summary>
public class RankFriendDetail
{
    public string openID;
    /// <summary>The role id.</summary>
    public ulong code;
    public string gameName;
    public string socialName;
    public string portrait;
    public uint fightPower;
    public uint frameIconID;
    public CommonAttributePile roleAtttrPile;
}
