namespace PkgData
{
    /// <summary>
    /// One level of a guild library skill (table Config/FamilyLibrarySkill): its name, texts and icons,
    /// the library level it needs, what the level costs and takes (seconds), and the speed-up price.
    /// </summary>
    public class FamilyLibrarySkillConf
    {
        public uint dwID;
        public uint dwLevel;
        public byte[] szName;
        public byte[] szSkillComments;
        public byte[] szSkillLevelIntroduce;
        public byte[] szSkillIcon;
        public byte[] szSkillMiniIcon;
        public uint dwLibraryLevel;
        public uint dwUpNeedBP;
        public uint dwUpNeedMoney;
        public uint dwUpNeedTime;
        public uint dwSpeedCostDiamond;
        public uint dwSpeedReturnContribution;
    }
}
