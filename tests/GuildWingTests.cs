/*
 * Drives the wing upgrade screen and the wing hall's fusion screen through GameHost, with replies
 * queued on GameServer.Server. Both helpers build on GuildShopTests.EnterGuildMap, passing a
 * callback that queues the login, backpack, wing or building replies before the hall is entered.
 * Reply delegates to GuildShopTests.Reply for the JSON envelope. OpenWings then taps the map's
 * wing button, while OpenWingHall goes through the building NPC to the wing hall's manage screen
 * and lets engine time pass. Tests check the screen text, the recorded request JSON, and counts
 * read back from BackpackManager and FamilyWingMgr.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class GuildWingTests
{
    private const string Wing = "/UIRoot/UIFamilyWingUpgradeControl/";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";

    private static string Reply(string res, string body, string json)
    {
        return GuildShopTests.Reply(res, body, json);
    }

    /// <summary>
    /// From the start to the guild map with Alice at level 30 holding the given gold and ten
    /// Feathers and a Bright Feather (or the counts given), her wing at that level, experience and
    /// quality; then the map's wing button.
    /// </summary>
    private static void OpenWings(int level, int quality, int money = 50000, int feathers = 10, int brightFeathers = 1, int diamonds = 500, System.Action inHall = null)
    {
        GuildShopTests.EnterGuildMap(1000, delegate
        {
            // money and diamonds go into the login reply; feathers and brightFeathers become the
            // backpack counts of items 8101 and 8102.
            GameServer.Server.SetReply("CSCMDC106", Reply("CSCMDC107", "stCSPlayerRoleLoginRes",
                "{\"bHasPassNewBieDongeoun\":1,\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwLevel\":30,\"dwMoney\":" + money + ",\"dwDiamond\":" + diamonds + "}]}}"));
            GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", Reply("CSCMD_BACKPACK_SYNC_RES", "stCSBackpackSyncRes",
                "{\"iResult\":0,\"astItemList\":[{\"dwId\":8101,\"dwNum\":" + feathers + "},{\"dwId\":8102,\"dwNum\":" + brightFeathers + "}]}"));
            // With level 2 and quality 1 the title reads 1-grade, 2-star; dwNowCost 30 is shown as
            // the diamond cost of a level-up.
            GameServer.Server.SetReply("CS_CMD_WINGS_BASE_INFO_REQ", Reply("CS_CMD_WINGS_BASE_INFO_RES", "stCSWingsBaseInfoRsp",
                "{\"nRetCode\":0,\"stInfo\":{\"wWingsLvl\":" + level + ",\"dwWingsExp\":50,\"wWingsRank\":" + quality + ",\"bDisp\":1,\"dwNowCost\":30,\"dwCanUseBalance\":100}}"));
        }, inHall);
        GameHost.Tap("/UIRoot/UIFamilyMapMainControl/FwingUpgradeBtn");
    }

    [Fact]
    public void LevellingUpWithGoldSendsTheGoldWayAndShowsTheNextStar()
    {
        OpenWings(2, 1);
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 2-star\"", GameHost.Screen());
        // Item 8101 is shown as held against needed: 10 held, 3 needed.
        Assert.Contains(Wing + "costItemGrids/grid/FWingCostItem/amountLabel \"10/3\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_WINGS_UPGRADE_REQ", Reply("CS_CMD_WINGS_UPGRADE_RES", "stCSUpgradeWingsRsp",
            "{\"nRetCode\":0,\"dwType\":1,\"wWingsLvl\":3,\"dwWingsExp\":0,\"wWingsRank\":1,\"dwCanUseBalance\":100}"));
        GameHost.Tap(Wing + "upgradeMoneyBtn");
        // The request must carry the gold way as its dwType.
        Assert.Contains("\"dwType\":" + (int)PkgCS.WingsUpType.WINGS_UPTYPE_MONEY, GameServer.Server.RequestsOf("CS_CMD_WINGS_UPGRADE_REQ")[0].Json);
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 3-star\"", GameHost.Screen());
        // At level 3 the quality button appears, which is the state the quality test starts from.
        Assert.Contains(Wing + "upgradeQualityBtn", GameHost.Screen());
    }

    /// <summary>The hall's wing screen, opened and left before the map, is gone with the hall and hears no reply.</summary>
    [Fact]
    public void AWingScreenLeftInTheHallLeavesTheMapsLevelUpToTheMapsScreen()
    {
        OpenWings(2, 1, inHall: delegate
        {
            // Opens the hall's wing screen, backs out to the trade shop and closes it, so that
            // screen is left before the map.
            GameHost.Tap("/UIRoot/UIHallMainControl/WingBtn");
            GameHost.Tap(Wing + "backBtn");
            GameHost.Tap("/UIRoot/UITradeShopControl/closeButton");
        });
        GameServer.Server.SetReply("CS_CMD_WINGS_UPGRADE_REQ", Reply("CS_CMD_WINGS_UPGRADE_RES", "stCSUpgradeWingsRsp",
            "{\"nRetCode\":0,\"dwType\":1,\"wWingsLvl\":3,\"dwWingsExp\":0,\"wWingsRank\":1,\"dwCanUseBalance\":100}"));
        GameHost.Tap(Wing + "upgradeMoneyBtn");
        // Only the map's wing screen, opened afterwards, takes the level-up reply.
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 3-star\"", GameHost.Screen());
    }

    [Fact]
    public void LevellingUpIsRefusedWithTheReasonWhenGoldOrMaterialsAreShort()
    {
        // 500 gold is too little for the level-up.
        OpenWings(2, 1, 500);
        GameHost.Tap(Wing + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"Not enough gold.\"", GameHost.Screen());

        // Runs again with enough gold but only one of item 8101, against the three needed.
        OpenWings(2, 1, 50000, 1);
        GameHost.Tap(Wing + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"Not enough materials.\"", GameHost.Screen());
        // Neither refusal sends an upgrade request.
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_WINGS_UPGRADE_REQ"));
    }

    [Fact]
    public void LevellingUpWithDiamondsSendsTheDiamondWay()
    {
        OpenWings(2, 1);
        // The label shows dwNowCost 30 from the base info.
        Assert.Contains(Wing + "upgradeDiamondCostLabel \"30\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_WINGS_UPGRADE_REQ", Reply("CS_CMD_WINGS_UPGRADE_RES", "stCSUpgradeWingsRsp",
            "{\"nRetCode\":0,\"dwType\":2,\"wWingsLvl\":3,\"dwWingsExp\":0,\"wWingsRank\":1,\"dwNowCost\":40,\"dwCanUseBalance\":70}"));
        GameHost.Tap(Wing + "upgradeDiamondBtn");
        Assert.Contains("\"dwType\":" + (int)PkgCS.WingsUpType.WINGS_UPTYPE_DIAMOND, GameServer.Server.RequestsOf("CS_CMD_WINGS_UPGRADE_REQ")[0].Json);
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 3-star\"", GameHost.Screen());
        // The diamond way leaves the ten of item 8101 untouched.
        Assert.Equal(10u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8101));
    }

    [Fact]
    public void ShortDiamondsAskToTopUpAndAFailedLevelUpSaysSo()
    {
        // Ten diamonds, below the 30 quoted.
        OpenWings(2, 1, 50000, 10, 1, 10);
        GameHost.Tap(Wing + "upgradeDiamondBtn");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("DiamondShortageIsBuy") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_WINGS_UPGRADE_REQ"));
        // Closes the top-up box with its confirm button before the next step.
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");

        // With nRetCode 9 instead of 0, the failure tip shows and the title keeps 2-star.
        GameServer.Server.SetReply("CS_CMD_WINGS_UPGRADE_REQ", Reply("CS_CMD_WINGS_UPGRADE_RES", "stCSUpgradeWingsRsp", "{\"nRetCode\":9}"));
        GameHost.Tap(Wing + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"The wing upgrade failed.\"", GameHost.Screen());
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 2-star\"", GameHost.Screen());
    }

    [Fact]
    public void RaisingTheQualityAtFullStarsSendsItAndShowsTheNewWing()
    {
        OpenWings(3, 1);
        GameHost.Tap(Wing + "upgradeQualityBtn");
        // The panel previews the next quality's name.
        Assert.Contains(Wing + "doUpgradeQualityPanel/rightLabel \"Silver Wings\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_WINGS_UPRANK_REQ", Reply("CS_CMD_WINGS_UPRANK_RES", "stCSUpRankWingsRsp", "{\"nRetCode\":0,\"wWingsLvl\":4,\"dwWingsExp\":0,\"wWingsRank\":2}"));
        GameHost.Tap(Wing + "doUpgradeQualityPanel/doUpgradeQualityBtn");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_WINGS_UPRANK_REQ"));
        Assert.Contains(Tip + "\"The wing quality went up!\"", GameHost.Screen());
        // Six seconds pass and Settle runs before the new title is checked; the reply's rank 2 and
        // level 4 give "2-grade, 1-star".
        Engine.Run(6f);
        GameHost.Settle();
        Assert.Contains(Wing + "titleLabel \"[a33131]【Silver Wings】[ff9900]2-grade, 1-star\"", GameHost.Screen());
        // The single item 8102 is spent on raising the quality.
        Assert.Equal(0u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8102));
    }

    [Fact]
    public void BuyingAMissingMaterialWithDiamondsSendsItAndFillsTheCost()
    {
        // brightFeathers 0 makes the cost read 0/1.
        OpenWings(3, 1, 50000, 10, 0);
        Assert.Contains(Wing + "costItemGrids/grid/FWingCostItem/amountLabel \"0/1\"", GameHost.Screen());
        // Selects the lacking cost item, opens the diamond buy panel and raises the count once.
        GameHost.Tap(Wing + "costItemGrids/grid/FWingCostItem");
        GameHost.Tap(Wing + "diamondBuyBtn");
        GameHost.Tap(Wing + "UIFamilyWingBuyItemPanel(Clone)/addNumBtn");
        // One item costs 50 diamonds here.
        Assert.Contains(Wing + "UIFamilyWingBuyItemPanel(Clone)/diamondCostLabel \"50\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_WINGS_BUY_ITEM_REQ", Reply("CS_CMD_WINGS_BUY_ITEM_RES", "stCSWingsBuyItemRsp",
            "{\"nRetCode\":0,\"bMoneyType\":1,\"astItem\":[{\"bType\":0,\"dwID\":8102,\"dwCount\":1}],\"dwCanUseBalance\":50}"));
        GameHost.Tap(Wing + "UIFamilyWingBuyItemPanel(Clone)/diamondConfirmBtn");
        // The request names the diamond money type, one entry, and item 8102 with count 1.
        Assert.Contains("\"bMoneyType\":" + (int)PkgCS.BuyWingsItemMoneyType.WBIMT_DIAMOND + ",\"bItemNum\":1,\"astItem\":[{\"bType\":0,\"dwID\":8102,\"dwCount\":1}]",
            GameServer.Server.RequestsOf("CS_CMD_WINGS_BUY_ITEM_REQ")[0].Json);
        // The reply's one item brings the cost to 1/1 and the backpack count of 8102 to 1.
        Assert.Contains(Wing + "costItemGrids/grid/FWingCostItem/amountLabel \"1/1\"", GameHost.Screen());
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8102));
    }

    [Fact]
    public void TheStatTotalsRulesAndShowToggleWork()
    {
        OpenWings(2, 1);
        GameHost.Tap(Wing + "tab2DetailPropBtn");
        Assert.Contains(Wing + "propPanel/mMainProps[0]/mLabelPreProp \"+800\"", GameHost.Screen());
        GameHost.Tap(Wing + "propPanel/mBtnClose");
        GameHost.Tap(Wing + "tab1HelpBtn");
        // The help panel shows the FWING_RULE_1 text.
        Assert.Contains("/UIRoot/UICommonRuleControl/contentLabel \"" + Localization.instance.Get("FWING_RULE_1") + "\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UICommonRuleControl/closeButton");
        GameServer.Server.SetReply("CS_CMD_WINGS_DISP_REQ", Reply("CS_CMD_WINGS_DISP_RES", "stCSWingsDispRsp", "{\"nRetCode\":0,\"bDisp\":0}"));
        // Switching display off sends bDisp 0, and the reply's bDisp 0 is stored on the leader's
        // wing info.
        GameHost.Tap(Wing + "showWingToggle");
        Assert.Contains("\"bDisp\":0", GameServer.Server.RequestsOf("CS_CMD_WINGS_DISP_REQ")[0].Json);
        Assert.False(MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().IsDisp);
    }

    [Fact]
    public void TheHallsWingButtonOpensTheWingsAndBackGoesToTheTradeShopWithoutThem()
    {
        // No guild map here: the wing screen opens from the hall, with the replies queued before
        // the taps that log in.
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameServer.Server.SetReply("CSCMDC106", Reply("CSCMDC107", "stCSPlayerRoleLoginRes",
            "{\"bHasPassNewBieDongeoun\":1,\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwLevel\":30,\"dwMoney\":50000}]}}"));
        GameServer.Server.SetReply("CS_CMD_WINGS_BASE_INFO_REQ", Reply("CS_CMD_WINGS_BASE_INFO_RES", "stCSWingsBaseInfoRsp",
            "{\"nRetCode\":0,\"stInfo\":{\"wWingsLvl\":2,\"dwWingsExp\":50,\"wWingsRank\":1,\"bDisp\":1}}"));
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameHost.Tap("/UIRoot/UIHallMainControl/WingBtn");
        Assert.Contains(Wing + "titleLabel \"[a33131]【Fledgling Wings】[ff9900]1-grade, 2-star\"", GameHost.Screen());
        GameHost.Tap(Wing + "backBtn");
        // Back lands on the trade shop view, not the default hall view.
        Assert.Equal(UIHallManager.ViewType.TOP_TRADE_SHOP, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        GameHost.Tap("/UIRoot/UITradeShopControl/closeButton");
        // Closing the shop returns the hall to Default, and the wing screen is gone.
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.DoesNotContain(Wing, GameHost.Screen());
    }

    [Fact]
    public void BackClosesTheWingScreenToTheMap()
    {
        OpenWings(2, 1);
        GameHost.Tap(Wing + "backBtn");
        Assert.DoesNotContain(Wing, GameHost.Screen());
        // Back returns to the map, whose wing button is visible again.
        Assert.Contains("/UIRoot/UIFamilyMapMainControl/FwingUpgradeBtn", GameHost.Screen());
    }

    private const string Fusion = "/UIRoot/UIFWingItemFusionControl/";

    /// <summary>
    /// From the start to the guild map (contribution 500, ten Feathers, the wing hall at level 1,
    /// three base fusions left), then the building NPC's list and the wing hall's manage button.
    /// </summary>
    private static void OpenWingHall(int contribution = 500, int feathers = 10)
    {
        // contribution goes into the belong reply; one building of type 4 at level 1, together
        // with the stored FamilyWinghallLevel, sets up the wing hall.
        GuildShopTests.EnterGuildMap(1000, delegate
        {
            GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes",
                "{\"bStatus\":2,\"ullFamilyGUID\":7,\"dwContribution\":" + contribution + "}"));
            GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", Reply("CSCMD_BACKPACK_SYNC_RES", "stCSBackpackSyncRes", "{\"iResult\":0,\"astItemList\":[{\"dwId\":8101,\"dwNum\":" + feathers + "}]}"));
            GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
                "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":4,\"bLevel\":1,\"bTmpLevel\":1}]}"));
            PlayerPrefs.SetInt("FamilyWinghallLevel", 1);
        });
        // Queued after the hall step and before the manage tap; it also reports a single fusion of
        // the second kind left.
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_WING_FUSION_INFO", Reply("CS_CMD_FAMILY_GET_WING_FUSION_INFO_RSP", "stCSFusionWingsInfoRsp", "{\"nRetCode\":0,\"wALeftTimes\":3,\"wBLeftTimes\":1}"));
        GameHost.Tap("/FamilyMapContent/buildingNPC");
        GameHost.Tap("/UIRoot/CommonNPCTalk/clickBtn");
        // The NPC talk leads to the building list, whose fourth entry's manage button opens the
        // fusion screen.
        GameHost.Tap("/UIRoot/UIBuildingManageControl/buildings[3]/buildingManage");
        // A second after it wakes, the hall's upgrade panel asks for the buildings again once
        // (which drops a fusion being prepared); the announcements' tips pass meanwhile.
        Pass(6f);
    }

    private static void Pass(float seconds)
    {
        // Runs engine time and then Settle, so timers and any replies they trigger are handled
        // before the next check.
        Engine.Run(seconds);
        GameHost.Settle();
    }

    [Fact]
    public void FusingFeathersWaitsForTheBarThenSendsTheCountAndFillsTheBag()
    {
        OpenWingHall();
        Assert.Contains(Fusion + "fromFusionItem/leftNumLabel \"10\"", GameHost.Screen());
        GameHost.Tap(Fusion + "addCntBtn");
        GameHost.Tap(Fusion + "addCntBtn");
        Assert.Contains(Fusion + "prepareFusionLabel \"2\"", GameHost.Screen());
        // Starting only begins the progress bar; no request has been sent yet.
        GameHost.Tap(Fusion + "startFusionBtn");
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_FUSION_ITEM"));
        // The reply is queued while the bar runs; it returns two of item 8102.
        GameServer.Server.SetReply("CS_CMD_FAMILY_FUSION_ITEM", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_FUSION_ITEM_RSP\"},\"stBody\":{\"stCSFusionWingsItemRsp\":" +
            "{\"nRetCode\":0,\"bFusionType\":1,\"bFusionTimes\":2,\"wLeftTimes\":1,\"dwItemCount\":1,\"astItemList\":[{\"wType\":1,\"stGoodsInfo\":{\"stItem\":{\"dwId\":8102,\"dwNum\":2}}}]}}}");
        // Four seconds let the bar finish, and the request goes out.
        Pass(4f);
        Assert.Contains("\"bFusionType\":1,\"bFusionTimes\":2", GameServer.Server.RequestsOf("CS_CMD_FAMILY_FUSION_ITEM")[0].Json);
        Assert.Contains(Tip + "\"Fusion succeeded!\"", GameHost.Screen());
        // 10 becomes 6, so the two fusions used four of item 8101, and the reply added two of
        // 8102.
        Assert.Equal(6u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8101));
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8102));
    }

    [Fact]
    public void FusingNothingOrWithoutTheContributionIsRefused()
    {
        OpenWingHall();
        GameHost.Tap(Fusion + "startFusionBtn");
        // Starting with a count of 0 is refused.
        Assert.Contains(Tip + "\"Choose how many to fuse first.\"", GameHost.Screen());

        // Contribution 5 instead of 500.
        OpenWingHall(5);
        GameHost.Tap(Fusion + "addCntBtn");
        Pass(3f);
        GameHost.Tap(Fusion + "startFusionBtn");
        Assert.Contains(Tip + "\"Not enough contribution to fuse.\"", GameHost.Screen());
        // Four more seconds, the time that let the bar finish in the test above, and still no
        // fusion request.
        Pass(4f);
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_FUSION_ITEM"));
    }

    [Fact]
    public void AddingBeyondTheFusionsLeftOrTheFeathersHeldIsRefused()
    {
        OpenWingHall();
        // Three adds match the three fusions left.
        for (int i = 0; i < 3; i++)
        {
            GameHost.Tap(Fusion + "addCntBtn");
        }
        Pass(3f);
        // A fourth add is refused, and the count stays at 3.
        GameHost.Tap(Fusion + "addCntBtn");
        Assert.Contains(Fusion + "prepareFusionLabel \"3\"", GameHost.Screen());
        Assert.Contains(Tip + "\"No more fusions can be added today.\"", GameHost.Screen());

        // Two of item 8101 instead of ten.
        OpenWingHall(500, 2);
        GameHost.Tap(Fusion + "addCntBtn");
        Pass(3f);
        GameHost.Tap(Fusion + "addCntBtn");
        // The second add is refused for lack of material, and the count stays at 1.
        Assert.Contains(Fusion + "prepareFusionLabel \"1\"", GameHost.Screen());
        Assert.Contains(Tip + "\"You have no more of that material.\"", GameHost.Screen());
    }
}
