namespace PkgData
{
    /// <summary>One award of an activity-points chest: a DungeonAwardType kind, id, count and a parameter (the avatar slot).</summary>
    public class LivenesAwardItem
    {
        public uint dwType;
        public uint dwID;
        public uint dwNum;
        public uint dwParam;
    }

    /// <summary>
    /// A row of the activity-points (liveness) chest table (Resources/Config/LivenessAwardConf):
    /// the points the chest needs and its awards.
    /// </summary>
    public class LivenessAwardConf
    {
        public ushort wID;
        public uint dwLiveness;
        public LivenesAwardItem[] astAward = new LivenesAwardItem[0];
    }
}
