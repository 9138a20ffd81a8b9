/*
 * Keeps one table of custom package readers keyed by command and builds outgoing request packages
 * with the body member for their command already created. The reader table is a single static
 * dictionary shared by every caller. Registering a command again replaces its reader. A lookup
 * takes a 32-bit command and returns null both for numbers above the ushort range and for commands
 * with no reader. BuildCSPKG first writes the command into the head and then, through one switch,
 * creates the request struct the command uses; several commands share a struct and are told apart
 * only by the head's command.
 */
using System.Collections.Generic;
using PkgCS;
using tsf4g_tdr_csharp;

/// <summary>
/// Builds request packages, and keeps the readers a command's incoming packages are read with
/// from their bytes (RegisterCustomUnpackCB).
/// </summary>
public static class ssProtocolUtility
{
    /// <summary>Reads one package from buf (cutVer: the newest layout version to read).</summary>
    public delegate TdrError.ErrorType CustomUnpackCB(ref TdrReadBuf buf, uint cutVer, out CSPKG msg);

    /// <summary>
    /// Keyed by the 16-bit command number. Being static, an entry lasts until
    /// UnregisterCustomUnpackCB removes it, not for the life of any one connection or screen.
    /// </summary>
    private static Dictionary<ushort, CustomUnpackCB> s_CustomUnpackCBs = new Dictionary<ushort, CustomUnpackCB>();

    /// <summary>Reads the packages of that command with cb from now on (replacing a reader set before).</summary>
    public static void RegisterCustomUnpackCB(ushort cmd, CustomUnpackCB cb)
    {
        // Index assignment adds or overwrites, so a second registration for the same command does
        // not throw and the last reader set wins. A null cb is stored as a value, and the lookup
        // then returns null just as for an unregistered command.
        s_CustomUnpackCBs[cmd] = cb;
    }

    /// <summary>Drops the reader of that command.</summary>
    public static void UnregisterCustomUnpackCB(ushort cmd)
    {
        // Removing a command that has no reader does nothing and raises no error, so unregistering
        // twice is harmless.
        s_CustomUnpackCBs.Remove(cmd);
    }

    /// <summary>The reader registered for that command, or null.</summary>
    public static CustomUnpackCB GetCustomUnpackCB(uint cmd)
    {
        CustomUnpackCB cb;
        // The range test must come first: casting a larger number to ushort keeps only its low 16
        // bits, so without it 65537 would become 1 and return the reader of command 1. The ||
        // stops before TryGetValue when the number is out of range.
        if (cmd > ushort.MaxValue || !s_CustomUnpackCBs.TryGetValue((ushort)cmd, out cb))
        {
            // The same null covers both an out-of-range command and one with no reader, so a
            // caller cannot tell the two apart from the result.
            return null;
        }
        // The delegate stored by RegisterCustomUnpackCB, unchanged.
        return cb;
    }

    /// <summary>
    /// A package for the command, with the command's request struct already in the body, so the
    /// caller only fills its fields.
    /// </summary>
    public static CSPKG BuildCSPKG(CSCMDID cmd)
    {
        CSPKG msg = new CSPKG();
        // Set before the switch, so every package carries its command in the head, even for a
        // command the switch does not list. The enum is stored as a uint, the width
        // GetCustomUnpackCB takes.
        msg.stHead.dwCmd = (uint)cmd;
        // Each case creates exactly one body member and nothing else; the request's fields stay at
        // their defaults for the caller to fill. The order of the cases does not matter, since the
        // switch matches by value.
        switch (cmd)
        {
            // The three arena requests each have a struct of their own.
            case CSCMDID.CSCMD_ARENA_CHALLENGE_PLAYER_INFO_REQ:
                msg.stBody.stCSArenaChallengePlayerInfoReq = new CSArenaChallengePlayerInfoReq();
                break;
            case CSCMDID.CSCMD_ARENA_QIECUO_REQ:
                msg.stBody.stCSArenaQieCuoReq = new CSArenaQieCuoReq();
                break;
            case CSCMDID.CSCMD_ARENA_START_CHALLENGE_REQ:
                msg.stBody.stCSArenaStartChallengeReq = new CSArenaStartChallengeReq();
                break;
            // Asking for the sign-in info and signing in (below) use two different structs.
            case CSCMDID.CSCMD_DAILY_SIGN_IN_INFO_REQ:
                msg.stBody.stCSDailySignInInfoReq = new CSDailySignInInfoReq();
                break;
            case CSCMDID.CSCMD_DAILY_TASK_INFO_REQ:
                msg.stBody.stCSDailyTaskInfoReq = new CSDailyTaskInfoReq();
                break;
            case CSCMDID.CSCMD_GET_LIVENESS_AWARD_REQ:
                msg.stBody.stCSGetLivenessAwardReq = new CSGetLivenessAwardReq();
                break;
            case CSCMDID.CSCMD_ACHIEVEMENT_INFO_REQ:
                msg.stBody.stCSAchievementInfoReq = new CSAchievementInfoReq();
                break;
            // This command's name has another prefix, but it follows the same pattern: one
            // command, one request member.
            case CSCMDID.CMD_CS_GET_ACHIEVEMENT_AWARD_REQ:
                msg.stBody.stCSGetAchievementAwardReq = new CSGetAchievementAwardReq();
                break;
            case CSCMDID.CSCMD_FRIEND_REMOVE_REQ:
                msg.stBody.stCSFriendRemoveReq = new CSFriendRemoveReq();
                break;
            case CSCMDID.CSCMD_FRIEND_SETISREFUSE_REQ:
                msg.stBody.stCSSetIsRefuseReq = new CSSetIsRefuseReq();
                break;
            case CSCMDID.CSCMD_SEND_HEART_REQ:
                msg.stBody.stCSSendHeartReq = new CSSendHeartReq();
                break;
            case CSCMDID.CSCMD_BATCH_SEND_HEART_REQ:
                msg.stBody.stCSBatchSendHeartReq = new CSBatchSendHeartReq();
                break;
            // A family command placed among the friend commands; the switch's order has no effect
            // on the result.
            case CSCMDID.CS_CMD_FAMILY_TASK_ITEM_INFO_REQ:
                msg.stBody.stCSFamilyTaskItemInfoReq = new CSFamilyTaskItemInfoReq();
                break;
            case CSCMDID.CSCMD_DAILY_SIGN_IN_REQ:
                msg.stBody.stCSDailySignInReq = new CSDailySignInReq();
                break;
            case CSCMDID.CSCMD_TASK_INFO_REQ:
                msg.stBody.stCSTaskInfoReq = new CSTaskInfoReq();
                break;
            // Accept, commit and give up all fill the same CSTaskOperateReq member; which
            // operation is meant is carried only by dwCmd in the head.
            case CSCMDID.CSCMD_TASK_ACCEPT_REQ:
            case CSCMDID.CSCMD_TASK_COMMIT_REQ:
            case CSCMDID.CSCMD_TASK_GIVEUP_REQ:
                msg.stBody.stCSTaskOperateReq = new CSTaskOperateReq();
                break;
            case CSCMDID.CSCMD_NEWBIE_TASK_PROGRESS_REQ:
                msg.stBody.stCSNewbieTaskProgressReq = new CSNewbieTaskProgressReq();
                break;
            case CSCMDID.CSCMDID_CHANGE_GUEST_NAME_REQ:
                msg.stBody.stCSChangeGuestNameReq = new CSChangeGuestNameReq();
                break;
            // CSCMDC104 fills the role-list request member.
            case CSCMDID.CSCMDC104:
                msg.stBody.stCSPlayerRoleListReq = new CSPlayerRoleListReq();
                break;
            case CSCMDID.CMD_CREATETROLE_REQ:
                msg.stBody.stCSCreatetRoleReq = new CSCreatetRoleReq();
                break;
            // CSCMDC108 fills the delete-role request member.
            case CSCMDID.CSCMDC108:
                msg.stBody.stCSDelRoleReq = new CSDelRoleReq();
                break;
            // CSCMDC106 and CMD_ROLE_LOGIN_REQ both fill the same login request member, so the
            // head's command is the only difference between the two packages.
            case CSCMDID.CSCMDC106:
            case CSCMDID.CMD_ROLE_LOGIN_REQ:
                msg.stBody.stCSPlayerRoleLoginReq = new CSPlayerRoleLoginReq();
                break;
            case CSCMDID.CSCMD_SUMMON_BEAST_EQUIP_REQ:
                msg.stBody.stCSSummonBeastEquipReq = new CSSummonBeastEquipReq();
                break;
            case CSCMDID.CSCMD_SUMMON_BEAST_MIX_REQ:
                msg.stBody.stCSSummonBeastMixReq = new CSSummonBeastMixReq();
                break;
            // The rob request itself; the request for the list of players to rob from is further
            // down and fills a different member.
            case CSCMDID.kCSDoRobSummonBeastChipReq:
                msg.stBody.stCSDoRobSummonBeastChipReq = new CSDoRobSummonBeastChipReq();
                break;
            case CSCMDID.CSCMD_DIAMOND_CONSUME_REQ:
                msg.stBody.stCSDiamondConsumeReq = new CSDiamondConsumeReq();
                break;
            case CSCMDID.CSCMD_DIAMOND_CONSUME_INFO_REQ:
                msg.stBody.stCSDiamondConsumeInfoReq = new CSDiamondConsumeInfoReq();
                break;
            // The three matrix commands each create their own struct.
            case CSCMDID.CSID_MATRIX_UPGRADE_POS_REQ:
                msg.stBody.stCSMatrixUpgradePosReq = new CSMatrixUpgradePosReq();
                break;
            case CSCMDID.CSID_MATRIX_SWITCH_TYPE_REQ:
                msg.stBody.stCSMatrixSwitchTypeReq = new CSMatrixSwitchTypeReq();
                break;
            case CSCMDID.CSID_MATRIX_UNLOCK_REQ:
                msg.stBody.stCSMatrixUnlockReq = new CSMatrixUnlockReq();
                break;
            case CSCMDID.CSCMD_JUEXING_REQ:
                msg.stBody.stCSJuexingReq = new CSJuexingReq();
                break;
            case CSCMDID.CSCMD_BACKPACK_SYNC_REQ:
                msg.stBody.stCSBackpackSyncReq = new CSBackpackSyncReq();
                break;
            // Using an item and using an add-times item are two separate structs.
            case CSCMDID.CSCMD_ITEM_USE_REQ:
                msg.stBody.stCSItemUseReq = new CSItemUseReq();
                break;
            case CSCMDID.CSCMD_USE_ADDTIMES_ITEM_REQ:
                msg.stBody.stCSUseAddTimesItemReq = new CSUseAddTimesItemReq();
                break;
            case CSCMDID.CSCMD_OPEN_TREASURE_CHEST_REQ:
                msg.stBody.stCSOpenTreasureChestReq = new CSOpenTreasureChestReq();
                break;
            case CSCMDID.CSCMD_SELL_ITEM_REQ:
                msg.stBody.stCSSellItemReq = new CSSellItemReq();
                break;
            case CSCMDID.CSCMDID_SHOP_BUY_CD_TIME_REQ:
                msg.stBody.stCSShopBuyCDTimeReq = new CSShopBuyCDTimeReq();
                break;
            case CSCMDID.CS_CMD_BUY_DIAMOND_REQ:
                msg.stBody.stCSBuyDiamondReq = new CSBuyDiamondReq();
                break;
            case CSCMDID.CS_CMD_BUY_ITEM_BY_DIAMOND_REQ:
                msg.stBody.stCSBuyItemByDiamondReq = new CSBuyItemByDiamondReq();
                break;
            // CSCMDID_SHOPBUYREQ fills the box purchase member, not a member named after the shop.
            case CSCMDID.CSCMDID_SHOPBUYREQ:
                msg.stBody.stCSBoxPurchaseReq = new CSBoxPurchaseReq();
                break;
            case CSCMDID.CSCMD_TRADE_SHOP_DATA_REQ:
                msg.stBody.stCSTradeShopDataReq = new CSTradeShopDataReq();
                break;
            case CSCMDID.CSCMD_TRADE_SHOP_BUY_REQ:
                msg.stBody.stCSTradeShopBuyReq = new CSTradeShopBuyReq();
                break;
            case CSCMDID.CSCMD_TRADE_SHOP_REFRESH_REQ:
                msg.stBody.stCSTradeShopRefreshReq = new CSTradeShopRefreshReq();
                break;
            // Both compose commands fill the same compose member.
            case CSCMDID.CSCMD_COMPOSE_EQUIP_REQ:
            case CSCMDID.CS_CMD_EQUIP_COMPOSE:
                msg.stBody.stCSComposeEquipReq = new CSComposeEquipReq();
                break;
            case CSCMDID.CSCMD_DECOMPOSE_EQIUP_REQ:
                msg.stBody.stCSDecomposeEquipReq = new CSDecomposeEquipReq();
                break;
            // The melt command fills the melt-goods member.
            case CSCMDID.CS_CMD_ITEM_MELT:
                msg.stBody.stCSMeltGoodsReq = new CSMeltGoodsReq();
                break;
            case CSCMDID.CSCMD_BLOCK_LIST_REQ:
                msg.stBody.stCSBlockListReq = new CSBlockListReq();
                break;
            case CSCMDID.CSCMD_BLOCK_ADD_REQ:
                msg.stBody.stCSBlockAddReq = new CSBlockAddReq();
                break;
            case CSCMDID.CSCMD_BLOCK_REMOVE_REQ:
                msg.stBody.stCSBlockRemoveReq = new CSBlockRemoveReq();
                break;
            case CSCMDID.CS_QUERY_ROLE_BRIEF_BY_ID_REQ:
                msg.stBody.stCSQueryRoleBriefByIDReq = new CSQueryRoleBriefByIDReq();
                break;
            // The friend invite, reply, add and recommend requests each have a member of their
            // own.
            case CSCMDID.CSCMD_FRIEND_INVITE_LIST_REQ:
                msg.stBody.stCSFriendInviteListReq = new CSFriendInviteListReq();
                break;
            case CSCMDID.CSCMD_FRIEND_REPLY_INVITE_REQ:
                msg.stBody.stCSFriendReplyInviteReq = new CSFriendReplyInviteReq();
                break;
            case CSCMDID.CSCMD_FRIEND_ADD_REQ:
                msg.stBody.stCSFriendAddReq = new CSFriendAddReq();
                break;
            case CSCMDID.CSCMD_FRIEND_RECOMMEND_REQ:
                msg.stBody.stCSFriendRecommendReq = new CSFriendRecommendReq();
                break;
            case CSCMDID.CSCMD_GAME_FRIEND_RANK_REQ:
                msg.stBody.stCSGameFriendRankReq = new CSGameFriendRankReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_BRIEF_INFO_REQ:
                msg.stBody.stCSFamilyBriefInfoReq = new CSFamilyBriefInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SET_MANIFESTO_REQ:
                msg.stBody.stCSFamilySetManifestoReq = new CSFamilySetManifestoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_ADD_NOTICE_REQ:
                msg.stBody.stCSFamilyAddNoticeReq = new CSFamilyAddNoticeReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_DEL_NOTICE_REQ:
                msg.stBody.stCSFamilyDelNoticeReq = new CSFamilyDelNoticeReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_GET_AUTO_JOIN_REQ:
                msg.stBody.stCSFamilyGetAutoJoinReq = new CSFamilyGetAutoJoinReq();
                break;
            // Here the member is filled with a CSFamilyAutoJoinInfo, not a struct named as a
            // request, while the get-auto-join command just above uses its own request struct.
            case CSCMDID.CS_CMD_FAMILY_SET_AUTO_JOIN_REQ:
                msg.stBody.stCSFamilySetAutoJoinReq = new CSFamilyAutoJoinInfo();
                break;
            case CSCMDID.CS_CMD_FAMILY_HISTORY_MEMBER_LIST_REQ:
                msg.stBody.stCSFamilyHistoryMemberListReq = new CSFamilyHistoryMemberListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_APPLYER_LIST_REQ:
                msg.stBody.stCSFamilyApplyerListReq = new CSFamilyApplyerListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_APPROVE_JOIN_REQ:
                msg.stBody.stCSFamilyApproveJoinReq = new CSFamilyApproveJoinReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_MEMBER_LIST_REQ:
                msg.stBody.stCSFamilyMemberListReq = new CSFamilyMemberListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_JOIN_REQ:
                msg.stBody.stCSFamilyJoinReq = new CSFamilyJoinReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SIGN_CREATING_REQ:
                msg.stBody.stCSFamilySignCreatingReq = new CSFamilySignCreatingReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_DISMISS_REQ:
                msg.stBody.stCSFamilyDismissReq = new CSFamilyDismissReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_ZIJIAN_OWNER_REQ:
                msg.stBody.stCSFamilyZijianOwnerReq = new CSFamilyZijianOwnerReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_COMPLAINT_LIST_REQ:
                msg.stBody.stCSFamilyComplaintListReq = new CSFamilyComplaintListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_COMPLAINT_DETAIL_REQ:
                msg.stBody.stCSFamilyComplaintDetailReq = new CSFamilyComplaintDetailReq();
                break;
            // Each of the three family shop commands has its own member, in the same way as the
            // trade shop commands above.
            case CSCMDID.CS_CMD_FAMILY_SHOP_DATA_REQ:
                msg.stBody.stCSFamilyShopDataReq = new CSFamilyShopDataReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SHOP_BUY_REQ:
                msg.stBody.stCSFamilyShopBuyReq = new CSFamilyShopBuyReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SHOP_REFRESH_REQ:
                msg.stBody.stCSFamilyShopRefreshReq = new CSFamilyShopRefreshReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_BACKPAT_DATA_REQ:
                msg.stBody.stCSFamilyBackpatDataReq = new CSFamilyBackpatDataReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_BACKPAT_REQ:
                msg.stBody.stCSFamilyBackpatReq = new CSFamilyBackpatReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ:
                msg.stBody.stCSFamilyTaskObjExchangeReq = new CSFamilyTaskObjExchangeReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_LIBRARY_INFO_REQ:
                msg.stBody.stCSFamilyLibraryInfoReq = new CSFamilyLibraryInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ:
                msg.stBody.stCSFamilyLibrarySkillOperReq = new CSFamilyLibrarySkillOperReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_RED_PACKET_LIST_REQ:
                msg.stBody.stCSFamilyRedPacketListReq = new CSFamilyRedPacketListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_INFO_REQ:
                msg.stBody.stCSFamilySendRedPacketInfoReq = new CSFamilySendRedPacketInfoReq();
                break;
            // The gift-data command fills the red packet data member.
            case CSCMDID.CS_CMD_FAMILY_GIFT_DATA_REQ:
                msg.stBody.stCSFamilyRedPacketDataReq = new CSFamilyRedPacketDataReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_REQ:
                msg.stBody.stCSFamilySendRedPacketReq = new CSFamilySendRedPacketReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_GET_RED_PACKET_REQ:
                msg.stBody.stCSFamilyGetRedPacketReq = new CSFamilyGetRedPacketReq();
                break;
            // Managing a member and setting a position are separate requests with separate
            // structs.
            case CSCMDID.CS_CMD_FAMILY_MANAGE_MEMBER_REQ:
                msg.stBody.stCSFamilyManageMemberReq = new CSFamilyManageMemberReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_SET_POSITION_REQ:
                msg.stBody.stCSFamilySetPositionReq = new CSFamilySetPositionReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_BELONG_INFO_REQ:
                msg.stBody.stCSFamilyBelongInfoReq = new CSFamilyBelongInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_CANCEL_CREATING_REQ:
                msg.stBody.stCSFamilyCancelCreatingReq = new CSFamilyCancelCreatingReq();
                break;
            // Both month card commands have their own members.
            case CSCMDID.CS_CMD_CS_MONTHCARD_DETAIL_REQ:
                msg.stBody.stCSMonthCardDetailReq = new CSMonthCardDetailReq();
                break;
            case CSCMDID.CS_CMD_CS_MONTHCARD_GETPRESENT_REQ:
                msg.stBody.stCSMonthCardGetPresentReq = new CSMonthCardGetPresentReq();
                break;
            case CSCMDID.CSCMDID_ROLE_PUR_AVAT_REQ:
                msg.stBody.stCSRolePurchaseAvatarReq = new CSRolePurchaseAvatarReq();
                break;
            // Both of these commands fill the same take-on avatar member; only dwCmd differs.
            case CSCMDID.CSCMDID_ROLE_MODIFY_AVAT_REQ:
            case CSCMDID.CMD_CS_REQUEST_CHARACTER_TAKEONAVATAR:
                msg.stBody.stCSRoleTakeOnAvatarReq = new CSRoleTakeOnAvatarReq();
                break;
            // The avatar cell count refresh has its own member, apart from the take-on member
            // above.
            case CSCMDID.CSCMDID_ROLE_REFRESH_AVATAR_CELL_CNT_REQ:
                msg.stBody.stCSRoleRefreshAvatarCellCntReq = new CSRoleRefreshAvatarCellCntReq();
                break;
            // The inform command fills the report member.
            case CSCMDID.CSCMDID_INFORM_GET_INFORMED_REQ:
                msg.stBody.stCSReportGetInformedReq = new CSReportGetInformedReq();
                break;
            case CSCMDID.CMD_ROLE_SHOWAVATAR:
                msg.stBody.stCSRoleShowAvatarReq = new CSRoleShowAvatarReq();
                break;
            case CSCMDID.CS_ITEM_CFG_REQ:
                msg.stBody.stCSItemCfgReq = new CSItemCfgReq();
                break;
            case CSCMDID.CSCMD_DUNGEON_AREA_INFO_REQ:
                msg.stBody.stCSDungeonAreaInfoReq = new CSDungeonAreaInfoReq();
                break;
            case CSCMDID.CSCMD_ACTIVITY_PIC_NOTICE_REQ:
                msg.stBody.stCSActivityPicNoticeReq = new CSActivityPicNoticeReq();
                break;
            case CSCMDID.CSCMD_ACTIVITY_LIST_REQ:
                msg.stBody.stCSActivityListReq = new CSActivityListReq();
                break;
            case CSCMDID.CSCMD_ACTIVITY_STORE_OPEN_CFG_REQ:
                msg.stBody.stCSActivityStoreOpenCfgReq = new CSActivityStoreOpenCfgReq();
                break;
            case CSCMDID.CSCMD_ACTIVITY_FUND_RED_FLAG_REQ:
                msg.stBody.stCSActivityFundRedFlagReq = new CSActivityFundRedFlagReq();
                break;
            case CSCMDID.CSCMD_ACTIVITY_FUND_CONF_REQ:
                msg.stBody.stCSActivityFundConfReq = new CSActivityFundConfReq();
                break;
            // The six wings commands each create their own struct.
            case CSCMDID.CS_CMD_WINGS_BASE_INFO_REQ:
                msg.stBody.stCSWingsBaseInfoReq = new CSWingsBaseInfoReq();
                break;
            case CSCMDID.CS_CMD_WINGS_INIT_REQ:
                msg.stBody.stCSWingsInitReq = new CSWingsInitReq();
                break;
            case CSCMDID.CS_CMD_WINGS_UPGRADE_REQ:
                msg.stBody.stCSUpgradeWingsReq = new CSUpgradeWingsReq();
                break;
            case CSCMDID.CS_CMD_WINGS_UPRANK_REQ:
                msg.stBody.stCSUpRankWingsReq = new CSUpRankWingsReq();
                break;
            case CSCMDID.CS_CMD_WINGS_BUY_ITEM_REQ:
                msg.stBody.stCSWingsBuyItemReq = new CSWingsBuyItemReq();
                break;
            case CSCMDID.CS_CMD_WINGS_DISP_REQ:
                msg.stBody.stCSWingsDispReq = new CSWingsDispReq();
                break;
            // These store commands carry no prefix, but they fill family store members.
            case CSCMDID.STOREINFOREQ:
                msg.stBody.stCSFamilyStoreInfoReq = new CSFamilyStoreInfoReq();
                break;
            case CSCMDID.LISTSTOREITEMREQ:
                msg.stBody.stCSFamilyStoreListReq = new CSFamilyStoreListReq();
                break;
            case CSCMDID.DISTRIBUTESTORERECORDREQ:
                msg.stBody.stCSDistributeStoreItemRecordReq = new CSDistributeStoreItemRecordReq();
                break;
            case CSCMDID.DISTRIBUTESTOREITEMREQ:
                msg.stBody.stCSDistributeStoreItemReq = new CSDistributeStoreItemReq();
                break;
            // The family exchange commands fill members whose names leave out the family prefix.
            case CSCMDID.CS_CMD_FAMILY_EXCHANGE_INFO_REQ:
                msg.stBody.stCSExchangeInfoReq = new CSExchangeInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_EXCHANGE_ITEM_REQ:
                msg.stBody.stCSExchangeItemReq = new CSExchangeItemReq();
                break;
            // The wing fusion commands fill fusion members.
            case CSCMDID.CS_CMD_FAMILY_GET_WING_FUSION_INFO:
                msg.stBody.stCSFusionWingsInfoReq = new CSFusionWingsInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_FUSION_ITEM:
                msg.stBody.stCSFusionWingsItemReq = new CSFusionWingsItemReq();
                break;
            // The seven team PvE commands each create their own struct, from reconnect through
            // exiting the small dungeon.
            case CSCMDID.CSCMD_TEAM_PVE_RECONNECT_REQ:
                msg.stBody.stCSTeamPveReloginReq = new CSTeamPveReloginReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_SYN_SCEN_POSITION_REQ:
                msg.stBody.stCSTeamPveSynScenePositionReq = new CSTeamPveSynScenePositionReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_REQ:
                msg.stBody.stCSTeamPveWetherCanStartMatrixReq = new CSTeamPveWetherCanStartMatrixReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ:
                msg.stBody.stCSTeamPveFightSmallMonsterReq = new CSTeamPveFightSmallMonsterReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_START_OPEN_OBJ_REQ:
                msg.stBody.stCSTeamPveStartOpenObjReq = new CSTeamPveStartOpenObjReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_OPEN_OBJ_REQ:
                msg.stBody.stCSTeamPveOpenObjReq = new CSTeamPveOpenObjReq();
                break;
            case CSCMDID.CSCMD_TEAM_PVE_EXIT_SMALL_DUNGEON_REQ:
                msg.stBody.stCSTeamPveExitSmallDungeonReq = new CSTeamPveExitSmallDungeonReq();
                break;
            // The member and its type are spelled with a lowercase "s" in Cs, unlike the members
            // around them.
            case CSCMDID.CS_CMD_FAMILY_ENTER_SCENE_REQ:
                msg.stBody.stCsFamilyEnterSceneReq = new CsFamilyEnterSceneReq();
                break;
            case CSCMDID.CS_CMD_UPDATEPOS_REQ:
                msg.stBody.stCSUpdatePosReq = new CSUpdatePosReq();
                break;
            // The request for the list of players to rob from; the rob request itself is the
            // kCSDoRobSummonBeastChipReq case above.
            case CSCMDID.kCSGetRobSummonBeastChipPlayerListReq:
                msg.stBody.stCSGetRobSummonBeastChipPlayerListReq = new CSGetRobSummonBeastChipPlayerListReq();
                break;
            // The family created-list, creating-list and friend-list requests each have a member
            // of their own.
            case CSCMDID.CS_CMD_FAMILY_CREATED_LIST_REQ:
                msg.stBody.stCSFamilyCreatedListReq = new CSFamilyCreatedListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_CREATING_LIST_REQ:
                msg.stBody.stCSFamilyCreatingListReq = new CSFamilyCreatingListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_FRIEND_LIST_REQ:
                msg.stBody.stCSFamilyFriendListReq = new CSFamilyFriendListReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_CREATE_REQ:
                msg.stBody.stCSFamilyCreateReq = new CSFamilyCreateReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_ZIJIAN_INFO_REQ:
                msg.stBody.stCSFamilyZijianInfoReq = new CSFamilyZijianInfoReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_REJECT_ZIJIAN_REQ:
                msg.stBody.stCSFamilyRejectZijianReq = new CSFamilyRejectZijianReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_UPGRADE_REQ:
                msg.stBody.stCSFamilyUpgradeReq = new CSFamilyUpgradeReq();
                break;
            case CSCMDID.CS_CMD_FAMILY_LEAVE_REQ:
                msg.stBody.stCSFamilyLeaveReq = new CSFamilyLeaveReq();
                break;
            // The mail list is the only mail request this switch creates a member for.
            case CSCMDID.CS_CMD_MAIL_LIST_REQ:
                msg.stBody.stCSMailListReq = new CSMailListReq();
                break;
            // The chat letter command fills the send member of the chat letter.
            case CSCMDID.CS_CMD_CHAT_LETTER_MSG_REQ:
                msg.stBody.stCSChatLetterMsgSendReq = new CSChatLetterMsgSendReq();
                break;
            // Upgrading a family building and getting the buildings' base info use two structs.
            case CSCMDID.CS_CMD_UPGRADE_FAMILY_BUILD_REQ:
                msg.stBody.stCSUpgradeFamilyBuildReq = new CSUpgradeFamilyBuildReq();
                break;
            case CSCMDID.CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ:
                msg.stBody.stCSGetFamilyBuildBaseInfoReq = new CSGetFamilyBuildBaseInfoReq();
                break;
            // The last case listed; any command after it in the enum but missing from this switch
            // gets only its head set.
            case CSCMDID.CSCMD_TEAM_ACTIVITY_LIST_REQ:
                msg.stBody.stCSTeamActivityListReq = new CSTeamActivityListReq();
                break;
        }
        // Returned even when no case matched. In that case no body member was created here, so a
        // caller that fills one for an unlisted command has to create it first.
        return msg;
    }
}
