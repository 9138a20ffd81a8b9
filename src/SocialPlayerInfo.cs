/// <summary>What a social player row (UICommSocialPlayerItem) shows of a player.</summary>
public class SocialPlayerInfo
{
    public string gameName;
    public string portrait;
    public uint frameIconID;
    public int profession;
    public uint resId;
    public uint roleLevel;
    public uint fightPower;
}
