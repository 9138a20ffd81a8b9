namespace PkgData
{
    /// <summary>
    /// What a skill does at a level (Resources/Config/SummonBeastSkillGroup): the statuses (effects)
    /// it gives, in the order its description's {0}, {1} ... name them.
    /// </summary>
    public class SkillGroupConf
    {
        public uint dwSkillID;
        public uint dwLevel;
        public SkillStatusItem[] astStatus = new SkillStatusItem[0];
    }

    /// <summary>
    /// One status of a skill level: its kind (wStatuType, 0 for an empty entry) and its value
    /// (wValueType 0: a plain number; otherwise hundredths of a percent).
    /// </summary>
    public class SkillStatusItem
    {
        public ushort wStatuType;
        public ushort wValueType;
        public int iValue;
    }
}
