namespace PkgCS
{
    /// <summary>CSCMD_ARENA_CHALLENGE_PLAYER_INFO_REQ: the players the role may challenge in one arena.</summary>
    public class CSArenaChallengePlayerInfoReq
    {
        /// <summary>An ArenaType value.</summary>
        public byte bArenaType;
        /// <summary>1: a new set of players instead of the current one.</summary>
        public byte bRefresh;
    }

    /// <summary>The players to challenge, or an error code.</summary>
    public class CSArenaChallengePlayerInfoRes
    {
        public int iResult;
        public byte bArenaType;
        public CSArenaPlayerInfo[] astPlayer;
    }

    /// <summary>One player to challenge.</summary>
    public class CSArenaPlayerInfo
    {
        public ulong ullRoleID;
        public byte[] szName;
        public uint dwRank;
    }

    /// <summary>CSCMD_ARENA_QIECUO_REQ: a friendly duel with another role.</summary>
    public class CSArenaQieCuoReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_ARENA_QIECUO_RES: 0 and the dungeon the duel is fought in, or an error code.</summary>
    public class CSArenaQieCuoRes
    {
        public int iResult;
        public ushort wDungeonID;
    }

    /// <summary>CSCMD_ARENA_START_CHALLENGE_REQ: a challenge of one of the players to challenge.</summary>
    public class CSArenaStartChallengeReq
    {
        /// <summary>An ArenaType value.</summary>
        public byte bArenaType;
        public ulong ullRoleID;
        public uint dwRank;
    }

    /// <summary>CSCMD_ARENA_START_CHALLENGE_RES: 0 and the dungeon the challenge is fought in, or an error code.</summary>
    public class CSArenaStartChallengeRes
    {
        public int iResult;
        public ushort wDungeonID;
    }
}
