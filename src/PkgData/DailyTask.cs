namespace PkgData
{
    /// <summary>
    /// A row of the daily task table (Resources/Config/DailyTaskConf): what the task counts
    /// (a TASK_CONDITION_MACRO) and how often, what unlocks it (an UNLOCK_TYPE_MACRO and ACParam,
    /// ACParam[0] the value to reach), and the activity points it gives.
    /// </summary>
    public class DailyTaskConf
    {
        public uint dwID;
        public byte[] szTitle;
        public uint dwCompleteCondition;
        public uint dwTotal;
        public uint dwUnlockType;
        public uint[] ACParam = new uint[0];
        public uint dwAwardLiveness;
    }
}
