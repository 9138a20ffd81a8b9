namespace PkgData
{
    /// <summary>One award of an achievement: a DungeonAwardType kind, id, count and a parameter (the avatar slot).</summary>
    public class AchievmentAwardItem
    {
        public uint dwType;
        public uint dwID;
        public uint dwNum;
        public uint dwParam;
    }

    /// <summary>
    /// A row of the achievement table (Resources/Config/AchievementConf): its title and text, the
    /// achievement to be done before it (dwPreID, 0 for none), what unlocks it (an
    /// UNLOCK_TYPE_MACRO and ACParam, ACParam[0] the value to reach), the count to reach
    /// (dwTotal) and its awards.
    /// </summary>
    public class AchievementConf
    {
        public uint dwID;
        public byte[] szTitle;
        public byte[] szDetail;
        public uint dwPreID;
        public uint dwUnlockType;
        public uint[] ACParam = new uint[0];
        public uint dwTotal;
        public AchievmentAwardItem[] astAward = new AchievmentAwardItem[0];
    }
}
