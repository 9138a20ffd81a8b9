namespace PkgCS
{
    /// <summary>How a task is finished (NewTaskData.wFinishType).</summary>
    public enum NEW_TASK_FINISH_TYPE
    {
        NTFT_NONE = 0,
        /// <summary>Finished by handing in goods.</summary>
        NTFT_SUBMIT_GOODS = 2
    }

    /// <summary>One requirement of a task row: a kind (wType; 4 = guild level) and its parameters.</summary>
    public class NewTaskRequirement
    {
        public ushort wType;
        public uint dwPara1;
        public uint dwPara2;
    }

    /// <summary>One goods entry of a task row (award, goods to hand in, shown drop): type, id, count.</summary>
    public class NewTaskGoods
    {
        public ushort wType;
        public uint dwId;
        public int dwPara;
        public int iProbility;
    }

    /// <summary>A row of the task table (Resources/Config/NewTaskConf).</summary>
    public class NewTaskData
    {
        public ushort wTaskID;
        public ushort wVersion;
        /// <summary>A taskType value.</summary>
        public ushort wTaskType;
        /// <summary>Which list of the task NPC shows the task (0 guild tasks, 1 country tasks).</summary>
        public ushort wClassificationName;
        /// <summary>Tasks of one group (not 0) are held one at a time.</summary>
        public uint dwGroupID;
        public ushort wFinishType;
        /// <summary>Seconds from the accept until the task fails (0: no limit).</summary>
        public uint dwCountDown;
        /// <summary>Times a day the task can be done (0: no limit).</summary>
        public uint dwMaxDailyFinishCnt;
        /// <summary>1: the player may give the task up.</summary>
        public byte bCanAbort;
        public byte[] szTaskTitle;
        public byte[] szTaskDesc;
        public byte[] szTaskDst;
        public byte[] szTaskAwardDesp;
        public NewTaskRequirement[] astAcceptRequirement = new NewTaskRequirement[0];
        /// <summary>Counted targets: dwPara2 is the count to reach.</summary>
        public NewTaskRequirement[] astFinishRequirement = new NewTaskRequirement[0];
        public NewTaskGoods[] astAward = new NewTaskGoods[0];
        /// <summary>Goods the player must prepare and hand in.</summary>
        public NewTaskGoods[] astGoods = new NewTaskGoods[0];
        public uint[] adwStatusID = new uint[0];
    }

    /// <summary>A row of the task status table (Resources/Config/NewTaskStatusConf).</summary>
    public class NewTaskStatusData
    {
        public uint dwStatusID;
        public byte[] szIcon;
        public byte[] szDesc;
        public uint dwCountDown;
        /// <summary>Two shown drops; an id of 0 is an empty slot.</summary>
        public NewTaskGoods[] astShowAward = new NewTaskGoods[0];
    }

    /// <summary>One task of the role as the server sends it.</summary>
    public class CSTaskInfo
    {
        public uint dwTaskID;
        public uint dwVersion;
        /// <summary>A taskState value.</summary>
        public byte bState;
        public ulong ullAcceptTime;
        public uint dwFinishTimes;
        public uint[] adwStatusID = new uint[0];
        public uint[] adwProgress = new uint[0];
    }

    /// <summary>CSCMD_TASK_INFO_REQ: all tasks of the role.</summary>
    public class CSTaskInfoReq
    {
    }

    public class CSTaskInfoRes
    {
        public int iResult;
        public CSTaskInfo[] astTaskInfo = new CSTaskInfo[0];
    }

    /// <summary>CSCMD_TASK_ACCEPT_REQ / CSCMD_TASK_COMMIT_REQ / CSCMD_TASK_GIVEUP_REQ: one task.</summary>
    public class CSTaskOperateReq
    {
        public uint dwTaskID;
        public uint dwVersion;
    }

    /// <summary>
    /// Reply to an accept, commit or give-up: 0 with the task's new state, or an error code; a
    /// commit also carries its awards.
    /// </summary>
    public class CSTaskOperateRes
    {
        public int iResult;
        public CSTaskInfo stTaskInfo;
        public CommonRandomReward[] astAward = new CommonRandomReward[0];
    }

    /// <summary>CSCMD_NEWBIE_TASK_PROGRESS_REQ: the progress of the newbie tasks.</summary>
    public class CSNewbieTaskProgressReq
    {
    }

    public class CSNewbieTaskProgressRes
    {
        public int iResult;
        public CSTaskInfo[] astTaskInfo = new CSTaskInfo[0];
    }
}
