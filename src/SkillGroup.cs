/// <summary>A skill at a level: its row of the skill level table.</summary>
public class SkillGroup
{
    public PkgData.SkillGroupConf Data;

    public SkillGroup(PkgData.SkillGroupConf data)
    {
        Data = data;
    }
}
