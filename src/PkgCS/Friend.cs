namespace PkgCS
{
    /// <summary>A player as the friend commands carry them.</summary>
    public class CSFriendInfo
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
        public byte[] szNickName;
        public byte[] szRoleName;
        public byte[] szPortrait;
        public uint dwFightValue;
        public uint dwFaceFrameID;
        public uint dwProfession;
        public uint dwLevel;
        /// <summary>The world (server) the player is on.</summary>
        public uint dwWorldID;
    }

    /// <summary>CSCMD_FRIEND_RECOMMEND_REQ: players the server recommends as friends.</summary>
    public class CSFriendRecommendReq
    {
    }

    /// <summary>CSCMD_FRIEND_RECOMMEND_RES: 0 and the players, or an error code.</summary>
    public class CSFriendRecommendRes
    {
        public int iResult;
        public CSFriendInfo[] astFriend;
    }

    /// <summary>CSCMD_FRIEND_INVITE_LIST_REQ: the friend requests waiting for an answer.</summary>
    public class CSFriendInviteListReq
    {
    }

    /// <summary>CSCMD_FRIEND_INVITE_LIST_RES: 0 and the requests, or an error code.</summary>
    public class CSFriendInviteListRes
    {
        public int iResult;
        public CSFriendInfo[] astInvite;
    }

    /// <summary>CSCMD_FRIEND_REPLY_INVITE_REQ: accept (bAgree 1) or refuse (0) a friend request.</summary>
    public class CSFriendReplyInviteReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
        public byte bAgree;
    }

    /// <summary>CSCMD_FRIEND_REPLY_INVITE_RES: 0, or an error code, for the request answered.</summary>
    public class CSFriendReplyInviteRes
    {
        public int iResult;
    }

    /// <summary>CSCMD_FRIEND_ADD_REQ: send a friend request to the player.</summary>
    public class CSFriendAddReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_FRIEND_ADD_RES: 0 (request sent), or an error code.</summary>
    public class CSFriendAddRes
    {
        public int iResult;
        public ulong ullRoleID;
    }

    /// <summary>A friend as the game-friend ranking carries them.</summary>
    public class CSRankFriendInfo
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
        public byte[] szNickName;
        public byte[] szRoleName;
        public byte[] szPortrait;
        public uint dwFightValue;
        public uint dwFaceFrameID;
        public uint dwProfession;
        public uint dwResID;
        public uint dwLevel;
        /// <summary>Seconds since the last login (0: unknown).</summary>
        public ulong ullLastLoginTime;
        /// <summary>Seconds until a heart can be sent again (0: now).</summary>
        public uint dwSendTicketCDTime;
    }

    /// <summary>CSCMD_GAME_FRIEND_RANK_REQ: one page of the game-friend ranking.</summary>
    public class CSGameFriendRankReq
    {
        public ushort wPage;
    }

    /// <summary>CSCMD_GAME_FRIEND_RANK_RES: 0 and the page, the page count and friend count.</summary>
    public class CSGameFriendRankRes
    {
        public int iResult;
        public ushort wPage;
        public ushort wPageNum;
        public uint dwTotalNum;
        public CSRankFriendInfo[] astFriend;
    }

    /// <summary>CSCMD_FRIEND_REMOVE_REQ: end the friendship with the player.</summary>
    public class CSFriendRemoveReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_FRIEND_REMOVE_RES: 0 and the player no longer a friend, or an error code.</summary>
    public class CSFriendRemoveRes
    {
        public int iResult;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_FRIEND_SETISREFUSE_REQ: refuse (1) or accept (0) friend requests from now on.</summary>
    public class CSSetIsRefuseReq
    {
        public byte bIsRefuse;
    }

    /// <summary>CSCMD_FRIEND_SETISREFUSE_RES: 0 (CommErrCode.COMM_SUCC) or an error code.</summary>
    public class CSSetIsRefuseRes
    {
        public int iResult;
    }

    /// <summary>CSCMD_SEND_HEART_REQ: send a heart to one friend.</summary>
    public class CSSendHeartReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>A friend a heart went to and the seconds until the next one can go.</summary>
    public class CSSendHeartResult
    {
        public ulong ullRoleID;
        public uint dwSendTicketCDTime;
    }

    /// <summary>CSCMD_SEND_HEART_RES: 0 and the friend's new wait, or an error code.</summary>
    public class CSSendHeartRes
    {
        public int iResult;
        public CSSendHeartResult stResult = new CSSendHeartResult();
    }

    /// <summary>CSCMD_BATCH_SEND_HEART_REQ: send a heart to each of these friends.</summary>
    public class CSBatchSendHeartReq
    {
        public CSSendHeartReq[] astFriend = new CSSendHeartReq[0];
    }

    /// <summary>CSCMD_BATCH_SEND_HEART_RES: 0 and each friend's new wait, or an error code.</summary>
    public class CSBatchSendHeartRes
    {
        public int iResult;
        public CSSendHeartResult[] astResult = new CSSendHeartResult[0];
    }
}
