/// <summary>One level of the guild library, for its illustration box: skills it opens and their cap, upkeep.</summary>
public class IllustrationItem
{
    public uint LibraryLevel;
    public uint OpenSkillNum;
    public uint SkillMaxLevel;
    public uint MaintainMoney;
}
