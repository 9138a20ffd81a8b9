namespace PkgData
{
    /// <summary>
    /// One row of the gank table (Resources/Config/GankConfigData.txt): the gank of a leader of
    /// one quality (times in milliseconds, percents in ten-thousandths).
    /// </summary>
    public class GankConfigData
    {
        public uint dwQuality;
        public uint dwDuration;
        public uint dwCrystalDropBonusPercent;
        public uint dwSubSkillCDPercent;
        public uint dwGankRageBonusPercent;
        public uint dwAddRageStart;
        public uint dwGankCost;
    }
}
