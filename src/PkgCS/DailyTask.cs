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

    /// <summary>CSCMD_GET_LIVENESS_AWARD_REQ: claim the activity-points chest of an id.</summary>
    public class CSGetLivenessAwardReq
    {
        public ushort wLivenessAwardID;
    }

    /// <summary>CSCMD_GET_LIVENESS_AWARD_RES: 0, the chest and the goods the server made (pets, equipment), or an error code.</summary>
    public class CSGetLivenessAwardRes
    {
        public int iResult;
        public ushort wLivenessAwardID;
        public TaskReward[] astReward = new TaskReward[0];
    }
}
