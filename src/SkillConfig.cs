/// <summary>A skill a role has chosen, and its level.</summary>
public class SkillConfig
{
    public uint id;
    public uint level;
}
