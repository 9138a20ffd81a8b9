/*
 * Carries one message between client and server. A CSPKG pairs a CSPKGHead, whose dwCmd names the
 * command, with a CSPKGBody that has one reference field for each request, response or notice
 * struct. Reading a package starts with CSPKGHead.unpack. It walks a TdrReadBuf through the
 * length, the command and the server time, in that order, and stops at the first read that fails.
 * dwCmd then tells which body member carries the struct. The base and current version constants on
 * CSPKG and on CSPKGBody all equal 1, so they describe a single layout.
 */
namespace PkgCS
{
    /// <summary>
    /// One package between the client and the game server: the head names the command, the body
    /// holds the request or response struct of that command (the other body members stay null).
    /// </summary>
    public class CSPKG
    {
        /// <summary>
        /// Both parts are created with the package, so unpack can be called on stHead, and a body
        /// member set, right after `new CSPKG()` without a null check.
        /// </summary>
        public CSPKGHead stHead = new CSPKGHead();
        /// <summary>
        /// The body object itself is never null, but each of its members is a null reference until
        /// someone assigns it, as for any class-typed field.
        /// </summary>
        public CSPKGBody stBody = new CSPKGBody();

        /// <summary>Package layout versions a byte-read package may have (see FamilyMapManager.UnpackMoveNtf).</summary>
        public const uint BASEVERSION = 1;
        /// <summary>
        /// Since CURRVERSION equals BASEVERSION, a version check against these constants accepts
        /// exactly one value, 1.
        /// </summary>
        public const uint CURRVERSION = 1;
    }

    /// <summary>
    /// The fixed start of each package. As read by unpack, it covers 16 bytes: a 4-byte length, a
    /// 4-byte dwCmd and an 8-byte ullServerTime.
    /// </summary>
    public class CSPKGHead
    {
        /// <summary>A CSCMDID value.</summary>
        public uint dwCmd;
        /// <summary>The server's time when it sent the package (seconds since 1970, UTC); 0 if not given.</summary>
        public ulong ullServerTime;

        /// <summary>
        /// Reads the head from package bytes: the package length (4 bytes, checked by the caller),
        /// dwCmd (4) and ullServerTime (8), in network byte order.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            // The length is read into a local only so that the buffer moves past it. dwCmd then
            // starts at byte 4 and ullServerTime at byte 8. The value itself is dropped when the
            // method returns.
            uint length = 0;
            // Every read returns a TdrError.ErrorType instead of throwing, so success is known
            // only by comparing with TDR_NO_ERROR.
            tsf4g_tdr_csharp.TdrError.ErrorType result = srcBuf.readUInt32(ref length);
            // Each later read runs only if all earlier ones succeeded, and the first error code is
            // kept as the result. For example, if reading the length fails, neither dwCmd nor
            // ullServerTime is read, and both keep the values they had before the call.
            if (result == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                // Reads straight into the field through ref, so a head object reused for a second
                // package gets its command overwritten here.
                result = srcBuf.readUInt32(ref dwCmd);
            }
            // Reached with an error only when the length or the command failed. In that case
            // ullServerTime is left unchanged, which matters if the head is reused.
            if (result == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                // The last 8 bytes of the head. After this, the buffer is positioned at the first
                // byte after the head.
                result = srcBuf.readUInt64(ref ullServerTime);
            }
            // TDR_NO_ERROR comes back only when all three reads succeeded. Any other value is the
            // error of the one read that failed.
            return result;
        }
    }

    /// <summary>One member per request/response struct, named as the callers read them.</summary>
    public class CSPKGBody
    {
        /// <summary>Body layout versions a byte-read package may have.</summary>
        public const uint BASEVERSION = 1;
        /// <summary>
        /// Matches CSPKGBody.BASEVERSION, so, as with the package constants, only version 1 is
        /// described.
        /// </summary>
        public const uint CURRVERSION = 1;

        // Guest account rename
        public CSChangeGuestNameReq stCSChangeGuestNameReq;
        /// <summary>
        /// Each command has its own typed slot. A request and its reply are separate members, so
        /// filling a request never touches the reply slot of the same command.
        /// </summary>
        public CSChangeGuestNameRes stCSChangeGuestNameRes;

        // Role list: list, create, delete, log in
        public CSPlayerRoleListReq stCSPlayerRoleListReq;
        public CSPlayerRoleListRes stCSPlayerRoleListRes;
        public CSCreatetRoleReq stCSCreatetRoleReq;
        public CSCreatetRoleRes stCSCreatetRoleRes;
        public CSDelRoleReq stCSDelRoleReq;
        public CSDelRoleRes stCSDelRoleRes;
        public CSPlayerRoleLoginReq stCSPlayerRoleLoginReq;
        /// <summary>
        /// Login replies go into this slot and the request into the one above. The two are distinct
        /// objects, even when a single exchange uses both.
        /// </summary>
        public CSPlayerRoleLoginRes stCSPlayerRoleLoginRes;

        // Backpack
        public CSBackpackSyncReq stCSBackpackSyncReq;
        public CSBackpackSyncRes stCSBackpackSyncRes;
        public CSItemUseReq stCSItemUseReq;
        public CSItemUseRes stCSItemUseRes;
        public CSUseAddTimesItemReq stCSUseAddTimesItemReq;
        public CSUseAddTimesItemRes stCSUseAddTimesItemRes;
        public CSOpenTreasureChestReq stCSOpenTreasureChestReq;
        public CSOpenTreasureChestRes stCSOpenTreasureChestRes;
        public CSSellItemReq stCSSellItemReq;
        public CSSellItemRes stCSSellItemRes;

        // Pay shop: state of the day, diamond packs, gold and stamina for diamonds, lottery draws
        public CSShopBuyCDTimeReq stCSShopBuyCDTimeReq;
        public CSShopBuyCDTimeRes stCSShopBuyCDTimeRes;
        public CSBuyDiamondReq stCSBuyDiamondReq;
        public CSBuyDiamondRes stCSBuyDiamondRes;
        public CSBuyItemByDiamondReq stCSBuyItemByDiamondReq;
        public CSBuyItemByDiamondRes stCSBuyItemByDiamondRes;
        public CSBoxPurchaseReq stCSBoxPurchaseReq;
        public CSBoxPurchaseRes stCSBoxPurchaseRes;

        // Trade shops
        public CSTradeShopDataReq stCSTradeShopDataReq;
        public CSTradeShopDataRes stCSTradeShopDataRes;
        public CSTradeShopBuyReq stCSTradeShopBuyReq;
        public CSTradeShopBuyRes stCSTradeShopBuyRes;
        public CSTradeShopRefreshReq stCSTradeShopRefreshReq;
        public CSTradeShopRefreshRes stCSTradeShopRefreshRes;

        // Smithy and fusion
        public CSComposeEquipReq stCSComposeEquipReq;
        public CSComposeEquipRes stCSComposeEquipRes;
        public CSDecomposeEquipReq stCSDecomposeEquipReq;
        public CSDecomposeEquipRes stCSDecomposeEquipRes;
        /// <summary>
        /// Of the equipment upgrade, only the reply type has a member in this body. No request
        /// member for it appears here.
        /// </summary>
        public CSUpgradeEquipRes stCSUpgradeEquipRes;
        public CSMeltGoodsReq stCSMeltGoodsReq;
        public CSMeltGoodsRes stCSMeltGoodsRes;

        // Tasks
        public CSTaskInfoReq stCSTaskInfoReq;
        public CSTaskInfoRes stCSTaskInfoRes;
        public CSTaskOperateReq stCSTaskOperateReq;
        public CSTaskOperateRes stCSTaskOperateRes;
        public CSDailySignInInfoReq stCSDailySignInInfoReq;
        public CSDailySignInInfoRes stCSDailySignInInfoRes;
        public CSDailySignInReq stCSDailySignInReq;
        public CSDailySignInRes stCSDailySignInRes;
        public CSFamilyTaskItemInfoReq stCSFamilyTaskItemInfoReq;
        public CSFamilyTaskItemInfoRes stCSFamilyTaskItemInfoRes;
        public CSDailyTaskInfoReq stCSDailyTaskInfoReq;
        public CSDailyTaskInfoRes stCSDailyTaskInfoRes;
        public CSGetLivenessAwardReq stCSGetLivenessAwardReq;
        public CSGetLivenessAwardRes stCSGetLivenessAwardRes;
        public CSAchievementInfoReq stCSAchievementInfoReq;
        /// <summary>
        /// The achievement states array starts empty rather than null. A reply with no states can
        /// therefore be looped over directly, with no null check.
        /// </summary>
        public CSAchievementInfoRes stCSAchievementInfoRes;
        public CSGetAchievementAwardReq stCSGetAchievementAwardReq;
        /// <summary>
        /// The reward goods array also starts empty, so a claim reply that carries no goods still
        /// gives a zero-length array.
        /// </summary>
        public CSGetAchievementAwardRes stCSGetAchievementAwardRes;
        public CSNewbieTaskProgressReq stCSNewbieTaskProgressReq;
        public CSNewbieTaskProgressRes stCSNewbieTaskProgressRes;

        // Block list
        public CSBlockListReq stCSBlockListReq;
        public CSBlockListRes stCSBlockListRes;
        public CSBlockAddReq stCSBlockAddReq;
        public CSBlockAddRes stCSBlockAddRes;
        public CSBlockRemoveReq stCSBlockRemoveReq;
        public CSBlockRemoveRes stCSBlockRemoveRes;

        // Friends: find by id, requests, game-friend ranking
        public CSQueryRoleBriefByIDReq stCSQueryRoleBriefByIDReq;
        public CSQueryRoleBriefByIDRes stCSQueryRoleBriefByIDRes;
        public CSFriendInviteListReq stCSFriendInviteListReq;
        public CSFriendInviteListRes stCSFriendInviteListRes;
        public CSFriendReplyInviteReq stCSFriendReplyInviteReq;
        public CSFriendReplyInviteRes stCSFriendReplyInviteRes;
        public CSFriendAddReq stCSFriendAddReq;
        public CSFriendAddRes stCSFriendAddRes;
        public CSFriendRecommendReq stCSFriendRecommendReq;
        public CSFriendRecommendRes stCSFriendRecommendRes;
        public CSGameFriendRankReq stCSGameFriendRankReq;
        public CSGameFriendRankRes stCSGameFriendRankRes;
        public CSFriendRemoveReq stCSFriendRemoveReq;
        public CSFriendRemoveRes stCSFriendRemoveRes;
        public CSSetIsRefuseReq stCSSetIsRefuseReq;
        public CSSetIsRefuseRes stCSSetIsRefuseRes;
        public CSSendHeartReq stCSSendHeartReq;
        public CSSendHeartRes stCSSendHeartRes;
        public CSBatchSendHeartReq stCSBatchSendHeartReq;
        public CSBatchSendHeartRes stCSBatchSendHeartRes;

        // Awakening
        public CSJuexingReq stCSJuexingReq;
        /// <summary>
        /// These two types are named Req and Rsp rather than Req and Res, and the member names
        /// follow the type names exactly. The same holds for the wing and exchange members below.
        /// </summary>
        public CSJuexingRsp stCSJuexingRsp;

        // Guild (family) from the hall
        public CSFamilyBriefInfoReq stCSFamilyBriefInfoReq;
        public CSFamilyBriefInfoRes stCSFamilyBriefInfoRes;
        public CSFamilySetManifestoReq stCSFamilySetManifestoReq;
        public CSFamilySetManifestoRes stCSFamilySetManifestoRes;
        public CSFamilyAddNoticeReq stCSFamilyAddNoticeReq;
        public CSFamilyAddNoticeRes stCSFamilyAddNoticeRes;
        public CSFamilyDelNoticeReq stCSFamilyDelNoticeReq;
        public CSFamilyDelNoticeRes stCSFamilyDelNoticeRes;
        public CSFamilyGetAutoJoinReq stCSFamilyGetAutoJoinReq;
        /// <summary>
        /// The same type CSFamilyAutoJoinInfo is used for the reply to the get request and, on the
        /// next line, for the set request. Settings read from a reply can therefore be put into a
        /// set request without conversion.
        /// </summary>
        public CSFamilyAutoJoinInfo stCSFamilyGetAutoJoinRes;
        /// <summary>
        /// This slot holds a request even though its type has no Req suffix. It is told apart from
        /// the reply above only by the member name.
        /// </summary>
        public CSFamilyAutoJoinInfo stCSFamilySetAutoJoinReq;
        public CSFamilySetAutoJoinRes stCSFamilySetAutoJoinRes;
        public CSFamilyHistoryMemberListReq stCSFamilyHistoryMemberListReq;
        public CSFamilyHistoryMemberListRes stCSFamilyHistoryMemberListRes;
        public CSFamilyApplyerListReq stCSFamilyApplyerListReq;
        public CSFamilyApplyerListRes stCSFamilyApplyerListRes;
        public CSFamilyApproveJoinReq stCSFamilyApproveJoinReq;
        public CSFamilyApproveJoinRes stCSFamilyApproveJoinRes;
        public CSFamilyMemberListReq stCSFamilyMemberListReq;
        public CSFamilyMemberListRes stCSFamilyMemberListRes;
        public CSFamilyShopDataReq stCSFamilyShopDataReq;
        public CSFamilyShopDataRes stCSFamilyShopDataRes;
        public CSFamilyShopBuyReq stCSFamilyShopBuyReq;
        public CSFamilyShopBuyRes stCSFamilyShopBuyRes;
        public CSFamilyShopRefreshReq stCSFamilyShopRefreshReq;
        public CSFamilyShopRefreshRes stCSFamilyShopRefreshRes;
        public CSFamilyBackpatDataReq stCSFamilyBackpatDataReq;
        public CSFamilyBackpatDataRes stCSFamilyBackpatDataRes;
        public CSFamilyBackpatReq stCSFamilyBackpatReq;
        public CSFamilyBackpatRes stCSFamilyBackpatRes;
        public CSFamilyTaskObjExchangeReq stCSFamilyTaskObjExchangeReq;
        public CSFamilyTaskObjExchangeRes stCSFamilyTaskObjExchangeRes;
        public CSFamilyLibraryInfoReq stCSFamilyLibraryInfoReq;
        public CSFamilyLibraryInfoRes stCSFamilyLibraryInfoRes;
        public CSFamilyLibrarySkillOperReq stCSFamilyLibrarySkillOperReq;
        public CSFamilyLibrarySkillOperRes stCSFamilyLibrarySkillOperRes;
        public CSFamilyRedPacketListReq stCSFamilyRedPacketListReq;
        public CSFamilyRedPacketListRes stCSFamilyRedPacketListRes;
        public CSFamilySendRedPacketInfoReq stCSFamilySendRedPacketInfoReq;
        public CSFamilySendRedPacketInfoRes stCSFamilySendRedPacketInfoRes;
        public CSFamilyRedPacketDataReq stCSFamilyRedPacketDataReq;
        public CSFamilyRedPacketDataRes stCSFamilyRedPacketDataRes;
        public CSFamilyRedPacketDataNtf stCSFamilyRedPacketDataNtf;
        public CSFamilySendRedPacketReq stCSFamilySendRedPacketReq;
        public CSFamilySendRedPacketRes stCSFamilySendRedPacketRes;
        public CSFamilyGetRedPacketReq stCSFamilyGetRedPacketReq;
        public CSFamilyGetRedPacketRes stCSFamilyGetRedPacketRes;
        public CSFamilyRedPacketChangeNtf stCSFamilyRedPacketChangeNtf;
        public CSFamilyJoinReq stCSFamilyJoinReq;
        public CSFamilyJoinRes stCSFamilyJoinRes;
        public CSFamilySignCreatingReq stCSFamilySignCreatingReq;
        public CSFamilySignCreatingRes stCSFamilySignCreatingRes;
        public CSFamilyDismissReq stCSFamilyDismissReq;
        public CSFamilyDismissRes stCSFamilyDismissRes;
        public CSFamilyZijianOwnerReq stCSFamilyZijianOwnerReq;
        public CSFamilyZijianOwnerRes stCSFamilyZijianOwnerRes;
        public CSFamilyComplaintListReq stCSFamilyComplaintListReq;
        public CSFamilyComplaintListRes stCSFamilyComplaintListRes;
        public CSFamilyComplaintDetailReq stCSFamilyComplaintDetailReq;
        public CSFamilyComplaintDetailRes stCSFamilyComplaintDetailRes;
        public CSFamilyManageMemberReq stCSFamilyManageMemberReq;
        public CSFamilyManageMemberRes stCSFamilyManageMemberRes;
        public CSFamilySetPositionReq stCSFamilySetPositionReq;
        public CSFamilySetPositionRes stCSFamilySetPositionRes;
        public CSFamilyBelongInfoReq stCSFamilyBelongInfoReq;
        public CSFamilyBelongInfoRes stCSFamilyBelongInfoRes;
        public CSFamilyCancelCreatingReq stCSFamilyCancelCreatingReq;
        public CSFamilyCancelCreatingRes stCSFamilyCancelCreatingRes;

        // Month card
        public CSMonthCardDetailReq stCSMonthCardDetailReq;
        public CSMonthCardDetailRes stCSMonthCardDetailRes;
        public CSMonthCardGetPresentReq stCSMonthCardGetPresentReq;
        public CSMonthCardGetPresentRes stCSMonthCardGetPresentRes;

        // Summon beasts: summon or level up, follow, raid for fragments
        public CSSummonBeastEquipReq stCSSummonBeastEquipReq;
        public CSSummonBeastEquipRes stCSSummonBeastEquipRes;
        public CSSummonBeastMixReq stCSSummonBeastMixReq;
        public CSSummonBeastMixRes stCSSummonBeastMixRes;
        /// <summary>
        /// Only the reply of the fragment-raid info command has a member here, while raiding itself
        /// has both request and reply.
        /// </summary>
        public CSRobSummonBeastChipInfoRes stCSRobSummonBeastChipInfoRes;
        public CSDoRobSummonBeastChipReq stCSDoRobSummonBeastChipReq;
        public CSDoRobSummonBeastChipRes stCSDoRobSummonBeastChipRes;

        // Spending diamonds
        public CSDiamondConsumeReq stCSDiamondConsumeReq;
        public CSDiamondConsumeRes stCSDiamondConsumeRes;
        public CSDiamondConsumeInfoReq stCSDiamondConsumeInfoReq;
        public CSDiamondConsumeInfoRes stCSDiamondConsumeInfoRes;

        // Formation position upgrade
        public CSMatrixUpgradePosReq stCSMatrixUpgradePosReq;
        public CSMatrixUpgradePosRes stCSMatrixUpgradePosRes;
        public CSMatrixSwitchTypeReq stCSMatrixSwitchTypeReq;
        public CSMatrixSwitchTypeRes stCSMatrixSwitchTypeRes;
        public CSMatrixUnlockReq stCSMatrixUnlockReq;
        public CSMatrixUnlockRes stCSMatrixUnlockRes;

        // Login-time state (LoginInit.cs)
        public CSItemCfgReq stCSItemCfgReq;
        public CSItemCfgRes stCSItemCfgRes;
        public CSDungeonAreaInfoReq stCSDungeonAreaInfoReq;
        public CSDungeonAreaInfoRes stCSDungeonAreaInfoRes;
        public CSActivityPicNoticeReq stCSActivityPicNoticeReq;
        public CSActivityPicNoticeRes stCSActivityPicNoticeRes;
        public CSActivityListReq stCSActivityListReq;
        public CSActivityListRes stCSActivityListRes;
        public CSActivityStoreOpenCfgReq stCSActivityStoreOpenCfgReq;
        public CSActivityStoreOpenCfgRes stCSActivityStoreOpenCfgRes;
        public CSActivityFundRedFlagReq stCSActivityFundRedFlagReq;
        public CSActivityFundRedFlagRes stCSActivityFundRedFlagRes;
        public CSActivityFundConfReq stCSActivityFundConfReq;
        public CSActivityFundConfRes stCSActivityFundConfRes;

        // Guild wings (FamilyWingMgr, FamilyWingUpgradeMgr; no caller names these)
        public CSWingsBaseInfoReq stCSWingsBaseInfoReq;
        public CSWingsBaseInfoRsp stCSWingsBaseInfoRsp;
        public CSWingsInitReq stCSWingsInitReq;
        public CSWingsInitRsp stCSWingsInitRsp;
        public CSUpgradeWingsReq stCSUpgradeWingsReq;
        public CSUpgradeWingsRsp stCSUpgradeWingsRsp;
        public CSUpRankWingsReq stCSUpRankWingsReq;
        public CSUpRankWingsRsp stCSUpRankWingsRsp;
        public CSWingsBuyItemReq stCSWingsBuyItemReq;
        public CSWingsBuyItemRsp stCSWingsBuyItemRsp;
        public CSWingsDispReq stCSWingsDispReq;
        public CSWingsDispRsp stCSWingsDispRsp;
        public CSFamilyStoreInfoReq stCSFamilyStoreInfoReq;
        public CSFamilyStoreInfoRes stCSFamilyStoreInfoRes;
        public CSFamilyStoreListReq stCSFamilyStoreListReq;
        public CSFamilyStoreListRes stCSFamilyStoreListRes;
        public CSDistributeStoreItemRecordReq stCSDistributeStoreItemRecordReq;
        public CSDistributeStoreItemRecordRes stCSDistributeStoreItemRecordRes;
        public CSDistributeStoreItemReq stCSDistributeStoreItemReq;
        public CSDistributeStoreItemRes stCSDistributeStoreItemRes;
        public CSExchangeInfoReq stCSExchangeInfoReq;
        public CSExchangeInfoRsp stCSExchangeInfoRsp;
        public CSExchangeItemReq stCSExchangeItemReq;
        public CSExchangeItemRsp stCSExchangeItemRsp;
        public CSFusionWingsInfoReq stCSFusionWingsInfoReq;
        public CSFusionWingsInfoRsp stCSFusionWingsInfoRsp;
        public CSFusionWingsItemReq stCSFusionWingsItemReq;
        public CSFusionWingsItemRsp stCSFusionWingsItemRsp;

        // Arena: the players to challenge (Arena.cs)
        public CSArenaChallengePlayerInfoReq stCSArenaChallengePlayerInfoReq;
        /// <summary>
        /// Unlike the achievement arrays, astPlayer has no initializer, so it stays null until it
        /// is assigned.
        /// </summary>
        public CSArenaChallengePlayerInfoRes stCSArenaChallengePlayerInfoRes;
        /// <summary>
        /// The duel target is given by both its open id bytes and its role id.
        /// </summary>
        public CSArenaQieCuoReq stCSArenaQieCuoReq;
        public CSArenaQieCuoRes stCSArenaQieCuoRes;
        /// <summary>
        /// Along with the target's role id, the challenge request sends back the rank the player
        /// list showed for that target.
        /// </summary>
        public CSArenaStartChallengeReq stCSArenaStartChallengeReq;
        public CSArenaStartChallengeRes stCSArenaStartChallengeRes;

        // Guild map positions and dance rewards (FamilyMapPos.cs)
        public CSUpdatePosNtf stCSUpdatePosNtf;
        public CSDanceRewardNtf stCSDanceRewardNtf;

        // Guild map: entering, positions, who is in view, dancing (FamilyScene.cs)
        public CsFamilyEnterSceneReq stCsFamilyEnterSceneReq;
        public CsFamilyEnterSceneRsp stCsFamilyEnterSceneRsp;
        public CSUpdatePosReq stCSUpdatePosReq;
        /// <summary>
        /// Enter-view and leave-view are notices, with no request of their own in this body. They
        /// arrive unasked while the role is on the guild map.
        /// </summary>
        public CSEnterviewNtf stCSEnterviewNtf;
        public CSLeaveviewNtf stCSLeaveviewNtf;
        public CSStartDanceNtf stCSStartDanceNtf;
        public CSStopDanceNtf stCSStopDanceNtf;

        // Team map (TeamPve.cs)
        public CSApplyJoinMultiPveRes stCSApplyJoinMultiPveRes;
        public CSTeamPveReloginReq stCSTeamPveReloginReq;
        public CSTeamPveReloginRes stCSTeamPveReloginRes;
        public CSTeamPveReloginNtf stCSTeamPveReloginNtf;
        public CSTeamPveSynScenePositionReq stCSTeamPveSynScenePositionReq;
        public CSTeamPveSynScenePositionNtf stCSTeamPveSynScenePositionNtf;
        public CSTeamPveMyPlayerInfoToOtherNtf stCSTeamPveMyPlayerInfoToOtherNtf;
        public CSTeamPveOtherPlayerInfoToMeNtf stCSTeamPveOtherPlayerInfoToMeNtf;
        public CSTeamPveBattleErasePlayerNtf stCSTeamPveBattleErasePlayerNtf;
        public CSTeamPveWetherCanStartMatrixReq stCSTeamPveWetherCanStartMatrixReq;
        public CSTeamPveWetherCanStartMatrixRes stCSTeamPveWetherCanStartMatrixRes;
        public CSTeamPveFightSmallMonsterReq stCSTeamPveFightSmallMonsterReq;
        public CSTeamPveFightSmallMonsterRes stCSTeamPveFightSmallMonsterRes;
        public CSTeamPveStartOpenObjReq stCSTeamPveStartOpenObjReq;
        public CSTeamPveStartOpenObjRes stCSTeamPveStartOpenObjRes;
        public CSTeamPveOpenObjReq stCSTeamPveOpenObjReq;
        public CSTeamPveOpenObjRes stCSTeamPveOpenObjRes;
        /// <summary>
        /// Leaving a small dungeon has a request member only, with no reply member in this body.
        /// </summary>
        public CSTeamPveExitSmallDungeonReq stCSTeamPveExitSmallDungeonReq;
        public CSTeamPveMonsterFightingNtf stCSTeamPveMonsterFightingNtf;
        public CSTeamPveMonsterResultNtf stCSTeamPveMonsterResultNtf;
        public CSTeamPveObjGatheringNtf stCSTeamPveObjGatheringNtf;
        public CSTeamPveObjOpenedNtf stCSTeamPveObjOpenedNtf;
        public CSTeamPvePlayerPosNtf stCSTeamPvePlayerPosNtf;
        public CSTeamPveBossPrepareNtf stCSTeamPveBossPrepareNtf;
        public CSTeamPveEndNtf stCSTeamPveEndNtf;

        // Team activities (TeamActivity.cs)
        public CSTeamActivityListReq stCSTeamActivityListReq;
        public CSTeamActivityListRes stCSTeamActivityListRes;
        public CSTeamInviteNtf stCSTeamInviteNtf;
        public CSGetRobSummonBeastChipPlayerListReq stCSGetRobSummonBeastChipPlayerListReq;
        public CSGetRobSummonBeastChipPlayerListRes stCSGetRobSummonBeastChipPlayerListRes;

        // The guild list's tabs (FamilyListQuery.cs)
        public CSFamilyCreatedListReq stCSFamilyCreatedListReq;
        public CSFamilyCreatedListRes stCSFamilyCreatedListRes;
        public CSFamilyCreatingListReq stCSFamilyCreatingListReq;
        public CSFamilyCreatingListRes stCSFamilyCreatingListRes;
        public CSFamilyFriendListReq stCSFamilyFriendListReq;
        public CSFamilyFriendListRes stCSFamilyFriendListRes;
        public CSFamilyCreateReq stCSFamilyCreateReq;
        public CSFamilyCreateRes stCSFamilyCreateRes;
        // Volunteer leader, guild upgrade, leaving the guild (FamilyManage.cs)
        public CSFamilyZijianInfoReq stCSFamilyZijianInfoReq;
        public CSFamilyZijianInfoRes stCSFamilyZijianInfoRes;
        public CSFamilyRejectZijianReq stCSFamilyRejectZijianReq;
        public CSFamilyRejectZijianRes stCSFamilyRejectZijianRes;
        public CSFamilyUpgradeReq stCSFamilyUpgradeReq;
        public CSFamilyUpgradeRes stCSFamilyUpgradeRes;
        public CSFamilyLeaveReq stCSFamilyLeaveReq;
        public CSFamilyLeaveRes stCSFamilyLeaveRes;
        // The player's mail (Mail.cs)
        public CSMailListReq stCSMailListReq;
        public CSMailListRes stCSMailListRes;
        // Chat letters (ChatLetter.cs)
        public CSChatLetterMsgSendReq stCSChatLetterMsgSendReq;
        /// <summary>
        /// The reply slot for chat letters has the general type CSChatMsgSendRes, not a type named
        /// after chat letters like the request.
        /// </summary>
        public CSChatMsgSendRes stCSChatMsgSendRes;
        public CSGetDiamondRes stCSGetDiamondRes;

        // Guild buildings and attributes (FamilyBuildQuery.cs)
        public CSUpgradeFamilyBuildReq stCSUpgradeFamilyBuildReq;
        public CSUpgradeFamilyBuildRes stCSUpgradeFamilyBuildRes;
        public CSFamilyBuildBaseNtf stCSFamilyBuildBaseNtf;
        public CSGetFamilyBuildBaseInfoReq stCSGetFamilyBuildBaseInfoReq;
        public CSGetFamilyBuildBaseInfoRes stCSGetFamilyBuildBaseInfoRes;
        public CSFamilyAttrNtf stCSFamilyAttrNtf;

        // Avatar shop (AvatarShop.cs)
        public CSRolePurchaseAvatarReq stCSRolePurchaseAvatarReq;
        public CSRolePurchaseAvatarRes stCSRolePurchaseAvatarRes;
        /// <summary>
        /// BodyInfo and AvatarInfo have no initializer, so both arrays must be created before the
        /// request is filled. Entry i of each describes the same slot.
        /// </summary>
        public CSRoleTakeOnAvatarReq stCSRoleTakeOnAvatarReq;
        public CSRoleTakeOnAvatarRes stCSRoleTakeOnAvatarRes;
        public CSRoleRefreshAvatarCellCntReq stCSRoleRefreshAvatarCellCntReq;
        /// <summary>
        /// dwNum comes with the sell counts, and astSellCntInfo starts as an empty array, so a
        /// reply with zero counts still has an array to loop over.
        /// </summary>
        public CSRoleRefreshAvatarCellCntRes stCSRoleRefreshAvatarCellCntRes;
        /// <summary>
        /// The notice report has a request member only, with no reply member in this body. For
        /// avatar notices, chSubtype carries the slot number as an sbyte.
        /// </summary>
        public CSReportGetInformedReq stCSReportGetInformedReq;
        /// <summary>
        /// chShowFlag is an sbyte, where 1 shows and 0 hides the look. The reply slot below carries
        /// only the result code.
        /// </summary>
        public CSRoleShowAvatarReq stCSRoleShowAvatarReq;
        public CSRoleShowAvatarRes stCSRoleShowAvatarRes;
    }
}
