namespace PkgCS
{
    /// <summary>CSCMD_ACHIEVEMENT_INFO_REQ: the role's achievements.</summary>
    public class CSAchievementInfoReq
    {
    }

    /// <summary>
    /// Where one achievement stands: bState 0 not reached, 1 reached and its award waiting,
    /// 2 done (claimed); ullCompleteTime when it was reached (server seconds).
    /// </summary>
    public class CSAchievementState
    {
        public ushort wAchievementID;
        public byte bState;
        public uint dwProgress;
        public ulong ullCompleteTime;
    }

    /// <summary>
    /// CSCMD_ACHIEVEMENT_INFO_RES: 0 and the states, or an error code; also pushed when an
    /// achievement changes.
    /// </summary>
    public class CSAchievementInfoRes
    {
        public int iResult;
        public CSAchievementState[] astAchievement = new CSAchievementState[0];
    }

    /// <summary>CMD_CS_GET_ACHIEVEMENT_AWARD_REQ: claim the award of an achievement.</summary>
    public class CSGetAchievementAwardReq
    {
        public ushort wAchievementID;
    }

    /// <summary>
    /// CMD_CS_GET_ACHIEVEMENT_AWARD_RES: 0 (ssResultCode.RESULT_SUCCESS), the achievement and the
    /// goods the server made (pets, equipment), or an error code.
    /// </summary>
    public class CSGetAchievementAwardRes
    {
        public int iResult;
        public ushort wAchievementID;
        public TaskReward[] astReward = new TaskReward[0];
    }
}
