namespace PkgCS
{
    /// <summary>CSCMD_DAILY_TASK_INFO_REQ: the role's daily tasks today.</summary>
    public class CSDailyTaskInfoReq
    {
    }

    /// <summary>How far the role is in one daily task today.</summary>
    public class CSDailyTaskProgress
    {
        public uint dwTaskID;
        public uint dwProgress;
    }

    /// <summary>
    /// CSCMD_DAILY_TASK_INFO_RES (the reply, and pushed when progress changes): 0 or an error
    /// code, the activity points today, when the day's tasks start over (server seconds), each
    /// task's progress, and the activity-points chests claimed today.
    /// </summary>
    public class CSDailyTaskInfoRes
    {
        public int iResult;
        public uint dwLiveness;
        public ulong ullNextFreshTime;
        public CSDailyTaskProgress[] astTask = new CSDailyTaskProgress[0];
        public ushort[] awAwardID = new ushort[0];
    }
}
