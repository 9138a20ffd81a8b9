namespace PkgData
{
    /// <summary>One award of an achievement: a DungeonAwardType kind, id, count and a parameter (the avatar slot).</summary>
    public class AchievmentAwardItem
    {
        public int dwType;
        public int dwID;
        public int dwNum;
        public int dwParam;
    }

    /// <summary>A row of the achievement table: the parameters of its unlock condition and its awards.</summary>
    public class AchievementConf
    {
        public uint dwID;
        public uint[] ACParam = new uint[0];
        public AchievmentAwardItem[] astAward = new AchievmentAwardItem[0];
    }
}
