namespace PkgCS
{
    /// <summary>A guild red packet kind (gift config): price by today's send count, goods, limits.</summary>
    public class CSFamilyRedPacketData
    {
        public uint dwID;
        public byte[] szName;
        public uint dwIconID;
        /// <summary>Diamond price of the n-th send today; dwPriceCount entries are used.</summary>
        public uint dwPriceCount;
        public uint[] Price = new uint[0];
        public uint dwGoodsCount;
        public CSFamilyRedPacketGoods[] astGoods = new CSFamilyRedPacketGoods[0];
        public uint dwMinTargetCount;
        public uint dwSenderMinLevel;
        public uint dwSenderMinJoinSec;
        /// <summary>Contribution the sender gains for each packet sent.</summary>
        public uint dwAddContribution;
    }

    /// <summary>One kind of goods in a red packet.</summary>
    public class CSFamilyRedPacketGoods
    {
        public uint dwType;
        public uint dwID;
        public uint dwCount;
    }

    /// <summary>CS_CMD_FAMILY_BRIEF_INFO_REQ: the overview of the player's guild.</summary>
    public class CSFamilyBriefInfoReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_BRIEF_INFO_RES: 0 or an error code, the overview of the player's guild, its
    /// notices, and the player's rights (bit 1 &lt;&lt; FamilyRightType for each right held).
    /// </summary>
    public class CSFamilyBriefInfoRes
    {
        public int iResult;
        public ulong ullFamilyGUID;
        public byte[] szFamilyName;
        public byte[] szOwnerRoleName;
        public uint dwLevel;
        public int iMoney;
        public uint dwMaintainMoney;
        public uint dwCurMemberNum;
        public uint dwMaxMemberNum;
        public uint dwTotalFightPoint;
        public byte[] szManifesto;
        public uint dwMinPopularity;
        public uint dwPopularity;
        public uint dwConstructPower;
        public byte bIsOpenBackPat;
        public uint dwRights;
        /// <summary>Seats taken and available per rank.</summary>
        public OfficerPositionNum[] astPositionNum = new OfficerPositionNum[0];
        public CSFamilyNotice[] astNotice = new CSFamilyNotice[0];
    }

    /// <summary>A notice of the guild: its text and when it was posted (seconds since 1970).</summary>
    public class CSFamilyNotice
    {
        public byte[] szContent;
        public uint dwTime;
    }

    /// <summary>CS_CMD_FAMILY_SET_MANIFESTO_REQ: the new manifesto of the guild.</summary>
    public class CSFamilySetManifestoReq
    {
        public byte[] szManifesto;
    }

    /// <summary>CS_CMD_FAMILY_SET_MANIFESTO_RES: 0 or an error code.</summary>
    public class CSFamilySetManifestoRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_ADD_NOTICE_REQ: a notice to post.</summary>
    public class CSFamilyAddNoticeReq
    {
        public byte[] szContent;
    }

    /// <summary>CS_CMD_FAMILY_ADD_NOTICE_RES: 0 or an error code, and the notice as posted.</summary>
    public class CSFamilyAddNoticeRes
    {
        public int iResult;
        public CSFamilyNotice stNotice;
    }

    /// <summary>CS_CMD_FAMILY_DEL_NOTICE_REQ: the notice to delete, told by its time and text.</summary>
    public class CSFamilyDelNoticeReq
    {
        public CSFamilyNotice stNotice;
    }

    /// <summary>CS_CMD_FAMILY_DEL_NOTICE_RES: 0 or an error code.</summary>
    public class CSFamilyDelNoticeRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_GET_AUTO_JOIN_REQ: the guild's rules for accepting applicants.</summary>
    public class CSFamilyGetAutoJoinReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_GET_AUTO_JOIN_RES / CS_CMD_FAMILY_SET_AUTO_JOIN_REQ: one value per
    /// Enum_AutoJoin_Condition (0: the condition is off; Enum_Other is a class bit mask).
    /// </summary>
    public class CSFamilyAutoJoinInfo
    {
        public int iResult;
        public uint[] adwCondition = new uint[0];
    }

    /// <summary>CS_CMD_FAMILY_SET_AUTO_JOIN_RES: 0 or an error code.</summary>
    public class CSFamilySetAutoJoinRes
    {
        public int iResult;
    }
}

namespace PkgCS
{
    /// <summary>Guild ranks, from the leader down; NOT_DEAL is a member not yet given a rank.</summary>
    public enum FAMILY_MEMBER_POSITION
    {
        FAMILY_P_NOT_DEAL = 0,
        FAMILY_P_PRESIDENT = 1,
        FAMILY_P_VICE_PRESIDENT = 2,
        FAMILY_P_SENIOR_STATESMEN = 3,
        FAMILY_P_OFFICER = 4,
        FAMILY_P_MEMBER = 5,
    }
}

namespace PkgCS
{
    /// <summary>Whether a former member has been reported, and what became of the report.</summary>
    public enum FamilyAppealStuts
    {
        FAMILY_APPEAL_STUTTS_NULL = 0,
        FAMILY_APPEAL_STUTTS_WAITING = 1,
        FAMILY_APPEAL_STUTTS_DELETED = 2,
        FAMILY_APPEAL_STUTTS_REVOKED = 3,
    }

    /// <summary>CS_CMD_FAMILY_HISTORY_MEMBER_LIST_REQ: the former members of my guild.</summary>
    public class CSFamilyHistoryMemberListReq
    {
    }

    /// <summary>CS_CMD_FAMILY_HISTORY_MEMBER_LIST_RES: 0 or an error code, and the former members.</summary>
    public class CSFamilyHistoryMemberListRes
    {
        public int iResult;
        public CSFamilyHistoryMember[] astMember = new CSFamilyHistoryMember[0];
    }

    public class CSFamilyHistoryMember
    {
        public ulong ullRoleID;
        public byte[] szRoleName;
        public uint dwLevel;
        public uint dwFightPoint;
        public uint dwContribute;
        public uint dwLeaveTime;
        public byte bLeaveStatus;
        public byte bAppealStatus;
    }

    /// <summary>CS_CMD_FAMILY_APPLYER_LIST_REQ: the players asking to join my guild.</summary>
    public class CSFamilyApplyerListReq
    {
    }

    /// <summary>CS_CMD_FAMILY_APPLYER_LIST_RES: 0 or an error code, and the applicants.</summary>
    public class CSFamilyApplyerListRes
    {
        public int iResult;
        public CSFamilyApplyer[] astApplyer = new CSFamilyApplyer[0];
    }

    public class CSFamilyApplyer
    {
        public ulong ullRoleID;
        public byte[] szRoleName;
        public uint dwLevel;
        public uint dwProfession;
        public byte[] szRecommerRoleName;
        public byte bApplyPosition;
    }

    /// <summary>CS_CMD_FAMILY_APPROVE_JOIN_REQ: let an applicant in (bApprove 1) or turn them away (0).</summary>
    public class CSFamilyApproveJoinReq
    {
        public ulong ullRoleID;
        public byte bApprove;
    }

    /// <summary>CS_CMD_FAMILY_APPROVE_JOIN_RES: 0 or an error code.</summary>
    public class CSFamilyApproveJoinRes
    {
        public int iResult;
    }
}

namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_MEMBER_LIST_REQ: the members of my guild.</summary>
    public class CSFamilyMemberListReq
    {
    }

    /// <summary>CS_CMD_FAMILY_MEMBER_LIST_RES: 0 or an error code, and the members.</summary>
    public class CSFamilyMemberListRes
    {
        public int iResult;
        public CSFamilyMember[] astMember = new CSFamilyMember[0];
    }

    public class CSFamilyMember
    {
        public ulong ullRoleID;
        public byte[] szRoleName;
        public uint dwLevel;
        public byte bPosition;
        public uint dwContribute;
        public uint dwHistoryContribute;
        public uint dwHistoryMoney;
        public uint dwHistoryConstructPower;
        public byte bShutup;
        public byte bOnline;
        public uint dwLastLoginTime;
        public byte[] szOpenID;
        /// <summary>Ten times the fight point the member list shows.</summary>
        public uint dwFightPoint;
        public uint dwFaceFrameID;
        public byte[] szIconUrl;
        public int iProfession;
        /// <summary>When the member joined (seconds since 1970).</summary>
        public uint dwJoinTime;
    }

    /// <summary>What a manager does to a member (CS_CMD_FAMILY_MANAGE_MEMBER_REQ).</summary>
    public enum MANAGE_FAMILY_MEMBER_OPER
    {
        MFM_SHUTUP = 1,
        MFM_UNSHUTUP = 2,
        MFM_BOSS_TRANSFORM = 3,
        MFM_REMOVE = 4,
    }

    /// <summary>Why a member operation failed; 0 is success.</summary>
    public enum MANAGE_FAMILY_MEMBER_ERRORCODE
    {
        MFM_SUCCESS = 0,
        MFM_ERR_SELF = 1,
        MFM_ERR_BOSS = 2,
        MFM_ERR_BOSS_SAME = 3,
        MFM_ERR_BOSS_LOWLEVEL = 4,
    }

    /// <summary>Why setting a member's rank failed; 0 is success.</summary>
    public enum MANAGE_FAMILY_POSITION_ERRORCODE
    {
        MFP_SUCCESS = 0,
        MFP_ERR_NOT_ENOUGH = 1,
    }

    /// <summary>Which check a guild operation failed at: the same person, no right, or oneself.</summary>
    public enum FAMILY_ENTER_CODE
    {
        FAMILY_ENTER_OK = 0,
        FAMILY_ENTER_SAME = 1,
        FAMILY_ENTER_NOT_RIGHT = 2,
        FAMILY_ENTER_MFM_ERR_SELF = 3,
    }

    /// <summary>CS_CMD_FAMILY_MANAGE_MEMBER_REQ: mute, unmute, hand over leadership to, or remove a member.</summary>
    public class CSFamilyManageMemberReq
    {
        public byte bOper;
        public ulong ullRoleID;
        public ulong ullFamilyGUID;
    }

    /// <summary>
    /// CS_CMD_FAMILY_MANAGE_MEMBER_RES: iResult 0 or an error code; when the guild refused the
    /// operation, bEnterCode (a FAMILY_ENTER_CODE) and bErrorCode (a MANAGE_FAMILY_MEMBER_ERRORCODE) say why.
    /// </summary>
    public class CSFamilyManageMemberRes
    {
        public int iResult;
        public byte bOper;
        public ulong ullRoleID;
        public byte bEnterCode;
        public byte bErrorCode;
    }

    /// <summary>CS_CMD_FAMILY_SET_POSITION_REQ: gives a member a rank (a FAMILY_MEMBER_POSITION value).</summary>
    public class CSFamilySetPositionReq
    {
        public ulong ullRoleID;
        public byte bPosition;
    }

    /// <summary>CS_CMD_FAMILY_SET_POSITION_RES: iResult 0 or an error code; bErrorCode a MANAGE_FAMILY_POSITION_ERRORCODE.</summary>
    public class CSFamilySetPositionRes
    {
        public int iResult;
        public byte bErrorCode;
        public ulong ullRoleID;
        public byte bPosition;
    }
}

namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_SHOP_DATA_REQ: the guild shop's slots.</summary>
    public class CSFamilyShopDataReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_SHOP_DATA_RES: 0 or an error code, the player's contribution points, when the
    /// slots refresh next (seconds since 1970), and the slots.
    /// </summary>
    public class CSFamilyShopDataRes
    {
        public int iResult;
        public uint dwHelpGong;
        public ulong ullAutoRefreshTime;
        /// <summary>Refreshes by hand used today, allowed a day, and the points one costs.</summary>
        public uint dwRefreshCount;
        public uint dwMaxRefreshCount;
        public uint dwRefreshNeedHelpGong;
        public CSFamilyShopItem[] astItem = new CSFamilyShopItem[0];
    }

    /// <summary>A guild shop slot: a GoodsType, id and count, its price, a FamilyShopItemType, sold or not.</summary>
    public class CSFamilyShopItem
    {
        public uint dwCode;
        public uint dwGoodsType;
        public uint dwGoodsID;
        public uint dwGoodsNum;
        public uint dwCost;
        public byte bItemType;
        public byte bIsSell;
    }

    /// <summary>How the guild shop is restocked: by spending contribution points.</summary>
    public enum FAMILY_SHOP_REFRESH_TYPE_MACRO
    {
        FAMILY_SHOP_REFRESH_BY_ITEM = 1,
    }
}
