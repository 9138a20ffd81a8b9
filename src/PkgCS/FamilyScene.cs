namespace PkgCS
{
    /// <summary>Enters the guild map (CS_CMD_FAMILY_ENTER_SCENE_REQ).</summary>
    public class CsFamilyEnterSceneReq
    {
        public ulong ullRoleID;
        public ulong ullFamilyID;
    }

    /// <summary>The reply to CsFamilyEnterSceneReq: bSuccess 0 is success, with where the player starts.</summary>
    public class CsFamilyEnterSceneRsp
    {
        public byte bSuccess;
        public V2DPoint stPos = new V2DPoint();
        /// <summary>The facing around y, in thousandths of a degree.</summary>
        public int iEulerAngles;
    }

    /// <summary>Reports the player's position on the guild map (CS_CMD_UPDATEPOS_REQ).</summary>
    public class CSUpdatePosReq
    {
        public V2DPoint stPos = new V2DPoint();
        public int iEulerAngles;
    }

    /// <summary>A player who came into view on the guild map: who, its guild data, where and facing.</summary>
    public class CSScenePlayerInfo
    {
        public STBriefRoleInfo stBaseRoleInfo = new STBriefRoleInfo();
        public AdditionalSceneData stExtAttrInfo = new AdditionalSceneData();
        public V2DPoint stPos = new V2DPoint();
        public int iEulerAngles;
    }

    /// <summary>Players came into view (CS_CMD_ENTERVIEW_NTF); the first bPlayer_arrlen entries count.</summary>
    public class CSEnterviewNtf
    {
        public byte bPlayer_arrlen;
        public CSScenePlayerInfo[] astPlayerList = new CSScenePlayerInfo[0];
    }

    /// <summary>Players left the view (CS_CMD_LEAVEVIEW_NTF), by role id.</summary>
    public class CSLeaveviewNtf
    {
        public byte bPlayer_arrlen;
        public ulong[] PlayerList = new ulong[0];
    }

    /// <summary>Players started dancing (CS_CMD_DANCE_NTF), by role id.</summary>
    public class CSStartDanceNtf
    {
        public byte bPlayer_arrlen;
        public ulong[] PlayerList = new ulong[0];
    }

    /// <summary>Players stopped dancing (CS_CMD_STOP_DANCE_NTF), by role id.</summary>
    public class CSStopDanceNtf
    {
        public byte bPlayer_arrlen;
        public ulong[] PlayerList = new ulong[0];
    }
}
