namespace PkgData
{
    /// <summary>One row of the skill table.</summary>
    public class SkillConf
    {
        public uint dwSkillID;
    }
}
