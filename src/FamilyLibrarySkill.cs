/// <summary>
/// A guild library skill as the server gives it: its id, level, the level in force (below bSkillLevel
/// while the library is under its level), and the upgrade under way (start time, seconds sped up;
/// tStartUpgradeTime 0: none).
/// </summary>
public class FamilyLibrarySkill
{
    public byte bSkillId;
    public byte bSkillLevel;
    public byte bSkillTmpLevel;
    public ulong tStartUpgradeTime;
    public ulong tSpeedTime;
}
