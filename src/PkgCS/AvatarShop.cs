namespace PkgCS
{
    /// <summary>One avatar item to buy: its item id, the table version the client priced it with, and for how long (an AVATARBUYTYPE).</summary>
    public class AvatarBuyInfo
    {
        public int iID;
        public int iVersion;
        public uint dwTimeType;
    }

    /// <summary>CSCMDID_ROLE_PUR_AVAT_REQ: buy avatar items for the role, one per slot (indexed by AvatarPartType; empty slots null).</summary>
    public class CSRolePurchaseAvatarReq
    {
        public ulong ullRoleID;
        public AvatarBuyInfo[] astBodyInfo = new AvatarBuyInfo[(int)AvatarPartType.AVATAR_PART_SHOULDER + 1];
    }

    /// <summary>CSCMDID_ROLE_PUR_AVAT_RES: 0 and the role's diamonds after paying, or an error code.</summary>
    public class CSRolePurchaseAvatarRes
    {
        public int iResult;
        public int iDiamond;
    }

    /// <summary>
    /// CSCMDID_ROLE_MODIFY_AVAT_REQ / CMD_CS_REQUEST_CHARACTER_TAKEONAVATAR: save the role's look, the part
    /// (BodyInfo) and colour (AvatarInfo) of each slot.
    /// </summary>
    public class CSRoleTakeOnAvatarReq
    {
        public ulong ullRoleID;
        public uint[] BodyInfo;
        public uint[] AvatarInfo;
    }

    /// <summary>Reply to CSRoleTakeOnAvatarReq: 0, or an error code.</summary>
    public class CSRoleTakeOnAvatarRes
    {
        public int iResult;
    }

    /// <summary>CSCMDID_ROLE_REFRESH_AVATAR_CELL_CNT_REQ: how many of each limited avatar item have been sold.</summary>
    public class CSRoleRefreshAvatarCellCntReq
    {
        public ulong ullRoleID;
    }

    /// <summary>How many of one avatar item (id iID, slot iPartID) have been sold.</summary>
    public class AvatarSellCntInfo
    {
        public int iID;
        public int iPartID;
        public int iSellCnt;
    }

    /// <summary>Reply to CSRoleRefreshAvatarCellCntReq: 0 and dwNum counts, or an error code.</summary>
    public class CSRoleRefreshAvatarCellCntRes
    {
        public int iResult;
        public uint dwNum;
        public AvatarSellCntInfo[] astSellCntInfo = new AvatarSellCntInfo[0];
    }

    /// <summary>CSCMDID_INFORM_GET_INFORMED_REQ: the player has seen a notice (chType; for avatars, chSubtype is the slot).</summary>
    public class CSReportGetInformedReq
    {
        public sbyte chType;
        public sbyte chSubtype;
    }

    /// <summary>CMD_ROLE_SHOWAVATAR: show (1) or hide (0) the role's avatar look to others.</summary>
    public class CSRoleShowAvatarReq
    {
        public ulong ullRoleID;
        public sbyte chShowFlag;
    }

    /// <summary>Reply to CSRoleShowAvatarReq: ERRCODE_SUCCESS, or an error code.</summary>
    public class CSRoleShowAvatarRes
    {
        public int iResult;
    }
}
