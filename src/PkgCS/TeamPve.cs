namespace PkgCS
{
    /// <summary>The reply to joining the team map (CSCMD_TEAM_PVE_APPLY_JOIN_RES): 0 is success, with the heartbeat interval (seconds).</summary>
    public class CSApplyJoinMultiPveRes
    {
        public byte bResult;
        public uint dwHeartBeaTick;
    }

    /// <summary>Asks to re-enter the team map after a reconnect (CSCMD_TEAM_PVE_RECONNECT_REQ); it carries nothing.</summary>
    public class CSTeamPveReloginReq
    {
        public byte bNone;
    }

    /// <summary>The reply to CSTeamPveReloginReq; bResult TeamPveNoEnoughTime: the map's time is up.</summary>
    public class CSTeamPveReloginRes
    {
        public byte bResult;
    }

    /// <summary>The results of a team map request the client tells apart.</summary>
    public enum TeamPvePveTimeOutResult
    {
        TeamPveNoEnoughTime = 1,
    }

    /// <summary>Reports the local player's position on the team map (thousandths) and facing.</summary>
    public class CSTeamPveSynScenePositionReq
    {
        public ScenePos stScenePos = new ScenePos();
        public int iEulerAngles;
    }

    /// <summary>Another player on the team map moved (CSCMD_TEAM_PVE_UPDATE_POS_NTF).</summary>
    public class CSTeamPveSynScenePositionNtf
    {
        public ulong ullRoleID;
        public ScenePos stScenePos = new ScenePos();
        public int iEulerAngles;
    }

    /// <summary>A player of the team: its brief info, whether it leads the team (1), its status group.</summary>
    public class TeamPvePlayerInfo
    {
        public PlayerBriefInfo stBriefInfo = new PlayerBriefInfo();
        public byte bIsLeader;
        public uint dwStatusGroupID;
    }

    /// <summary>A teammate entered the map (CSCMD_TEAM_PVE_PLAYER_INFO_NTF).</summary>
    public class CSTeamPveMyPlayerInfoToOtherNtf
    {
        public TeamPvePlayerInfo stPlayerBriefInfo = new TeamPvePlayerInfo();
    }

    /// <summary>The teammates already on the map, with the seconds left (CSCMD_TEAM_PVE_OTHER_PLAYER_INFO_NTF).</summary>
    public class CSTeamPveOtherPlayerInfoToMeNtf
    {
        public ushort wLeftSeconds;
        public byte bNum;
        public TeamPvePlayerInfo[] astOtherPlayerList = new TeamPvePlayerInfo[0];
    }

    /// <summary>A teammate left the map (CSCMD_TEAM_PVE_ERASE_PLAYER_NTF).</summary>
    public class CSTeamPveBattleErasePlayerNtf
    {
        public ulong ullRoleID;
    }

    /// <summary>
    /// A crystal or monster place on the team map after a reconnect: its client place, its object
    /// (1-based) and type (0 a call crystal, else a buff crystal), and bObjStatus (0 new, 1 hit
    /// but not collected, else collected).
    /// </summary>
    public class TeamPveShuijingInfo
    {
        public byte bClientPos;
        public byte bObjID;
        public byte bObjType;
        public byte bObjStatus;
    }

    /// <summary>A teammate's position on the team map.</summary>
    public class TeamPvePlayerPos
    {
        public ulong ullRoleID;
        public ScenePos stPos = new ScenePos();
    }

    /// <summary>
    /// The team map after a reconnect (CSCMD_TEAM_PVE_RELOGIN_NTF): the players, the map (index
    /// and section), heartbeat, seconds left, whether the leader paid diamonds (1), the team and
    /// the crystals.
    /// </summary>
    public class CSTeamPveReloginNtf
    {
        public byte bNum;
        public TeamPvePlayerInfo[] astOtherPlayerList = new TeamPvePlayerInfo[0];
        public uint dwIndexID;
        public uint dwSectionID;
        public ushort wHeartBeaTick;
        public byte bHasLeaderDiamondAdd;
        public ushort wLeftSec;
        public CSTeamInfo stTeam = new CSTeamInfo();
        public byte bShuijingNum;
        public TeamPveShuijingInfo[] astPveShuijingList = new TeamPveShuijingInfo[0];
    }

    /// <summary>A team: its id, its leader, and the activity it was formed for.</summary>
    public class CSTeamInfo
    {
        public ulong ullTeamID;
        public ulong ullLeaderRoleID;
        public uint dwActivityID;
    }

    /// <summary>Asks whether the team may start the boss fight; it carries nothing.</summary>
    public class CSTeamPveWetherCanStartMatrixReq
    {
        public byte bNone;
    }

    /// <summary>The reply to CSTeamPveWetherCanStartMatrixReq: 0 yes, 13 and 11 two refusals.</summary>
    public class CSTeamPveWetherCanStartMatrixRes
    {
        public byte bResult;
    }

    /// <summary>Starts the fight with the small monster at a place (CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ).</summary>
    public class CSTeamPveFightSmallMonsterReq
    {
        public byte bPosNum;
    }

    /// <summary>The reply to CSTeamPveFightSmallMonsterReq: 0 the fight may start.</summary>
    public class CSTeamPveFightSmallMonsterRes
    {
        public int iResult;
        public byte bPosNum;
    }

    /// <summary>Starts gathering the crystal at a (server) place (CSCMD_TEAM_PVE_START_OPEN_OBJ_REQ).</summary>
    public class CSTeamPveStartOpenObjReq
    {
        public short nPosNum;
        public byte bObjType;
    }

    /// <summary>The reply to CSTeamPveStartOpenObjReq: 0 the gathering may start.</summary>
    public class CSTeamPveStartOpenObjRes
    {
        public int iResult;
    }

    /// <summary>Finishes gathering (opens) the crystal at a place (CSCMD_TEAM_PVE_OPEN_OBJ_REQ).</summary>
    public class CSTeamPveOpenObjReq
    {
        public short nPosNum;
        public byte bObjType;
        public short nClientPosNum;
    }

    /// <summary>The reply to CSTeamPveOpenObjReq: 0 the crystal is opened (CSTeamPveObjOpenedNtf follows).</summary>
    public class CSTeamPveOpenObjRes
    {
        public int iResult;
    }

    /// <summary>Back on the team map after a small monster fight (CSCMD_TEAM_PVE_EXIT_SMALL_DUNGEON_REQ); it carries nothing.</summary>
    public class CSTeamPveExitSmallDungeonReq
    {
        public byte bNone;
    }

    /// <summary>A team member started fighting the small monster at a place.</summary>
    public class CSTeamPveMonsterFightingNtf
    {
        public ulong ullRoleID;
        public byte bPosNum;
    }

    /// <summary>
    /// A small monster fight ended: bFightResult 1 the monster was beaten and the crystal
    /// bObjID (1-based) of bObjType appears at its place, 0 the fight was lost.
    /// </summary>
    public class CSTeamPveMonsterResultNtf
    {
        public ulong ullRoleID;
        public byte bPosNum;
        public byte bFightResult;
        public byte bObjID;
        public byte bObjType;
    }

    /// <summary>A team member started gathering the crystal at a (client) place.</summary>
    public class CSTeamPveObjGatheringNtf
    {
        public ulong ullRoleID;
        public byte bClientPos;
    }

    /// <summary>A crystal of bObjType at a (client) place was opened by a team member.</summary>
    public class CSTeamPveObjOpenedNtf
    {
        public ulong ullRoleID;
        public byte bClientPos;
        public byte bObjType;
    }

    /// <summary>The team members' positions.</summary>
    public class CSTeamPvePlayerPosNtf
    {
        public uint dwNum;
        public TeamPvePlayerPos[] astPlayerPos = new TeamPvePlayerPos[0];
    }

    /// <summary>The boss comes after wPrepareSec seconds.</summary>
    public class CSTeamPveBossPrepareNtf
    {
        public ushort wPrepareSec;
    }

    /// <summary>The team map is over (bResult 1 the boss was beaten).</summary>
    public class CSTeamPveEndNtf
    {
        public byte bResult;
    }
}
