/*
 * Drives the guild map's buildings end to end through the UI. Each test sets canned replies with
 * GameServer.Server.SetReply, taps screen paths through GameHost, and then checks the text dump
 * from GameHost.Screen and the JSON of the requests the server recorded. EnterMap sets the guild
 * state the tests share. The Open helpers lay a building list or screen reply on top of it before
 * tapping, so a reply must always be set before the tap that asks for it. Tests covering several
 * cases call EnterMap again for each case.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class GuildBuildingTests
{
    /// <summary>
    /// Path prefixes for the building list, the warehouse and the shared message box. Screen lines
    /// are matched as a path followed by the quoted text.
    /// </summary>
    private const string List = "/UIRoot/UIBuildingManageControl/";
    private const string Store = "/UIRoot/UIFamilyStoreControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";

    /// <summary>
    /// Builds a reply from the response command, the body's field name and the body JSON through
    /// GuildShopTests.Reply, so both test classes frame replies the same way.
    /// </summary>
    private static string Reply(string res, string body, string json)
    {
        return GuildShopTests.Reply(res, body, json);
    }

    /// <summary>
    /// From the start to the guild map, Alice (role 42) being in guild 7 of level 2 with the given
    /// popularity; leader says whether she owns it. The rest room and warehouse are built (level 1),
    /// the library, wing hall and factory not yet; Alice has seen them at these levels. Bob (role 77) is the other member; the hall's
    /// My guild tab loads the member list, done here as it does.
    /// </summary>
    private static void EnterMap(bool leader = true, int popularity = 100, int money = 5000, int guildLevel = 2)
    {
        // The delegate hands GuildShopTests.EnterGuildMap these extra prefs and replies, along
        // with the money amount.
        GuildShopTests.EnterGuildMap(money, delegate
        {
            // Last-seen levels that the list compares with the server's levels. Rest room 2 and
            // warehouse 1 match the building reply below, so opening the list announces nothing
            // unless a test lowers one.
            PlayerPrefs.SetInt("FamilyHouseLevel", 2);
            PlayerPrefs.SetInt("FamilySotrageLevel", 1);
            // leader switches the owner between Alice (42) and Bob (77). It also switches dwRights
            // in the brief info below.
            GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes",
                "{\"bStatus\":2,\"ullFamilyGUID\":7,\"dwContribution\":500,\"ullOwnerRoleID\":" + (leader ? 42 : 77) + "}"));
            // Level, money and popularity come from the arguments. With dwMinPopularity 50, the
            // default popularity of 100 passes, while the 10 that one test uses falls below it.
            GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Reply("CS_CMD_FAMILY_BRIEF_INFO_RES", "stCSFamilyBriefInfoRes",
                "{\"ullFamilyGUID\":7,\"dwLevel\":" + guildLevel + ",\"iMoney\":" + money + ",\"dwCurMemberNum\":2,\"dwMinPopularity\":50,\"dwPopularity\":" + popularity + ",\"dwConstructPower\":500,\"dwRights\":" + (leader ? 65535 : 0) + "," +
                "\"astPositionNum\":[{\"position\":2,\"curNum\":0,\"maxNum\":1}]}"));
            // Three buildings: type 1 unbuilt at level 0, type 2 at level 2 and type 3 at level 1.
            // The list shows type n in slot buildings[n-1], as the list test checks.
            GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
                "{\"bBuildNum\":3,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0},{\"bType\":2,\"bLevel\":2,\"bTmpLevel\":2},{\"bType\":3,\"bLevel\":1,\"bTmpLevel\":1}]}"));
            // Alice's diamond count. The 250 here is above the 200 that the ask-to-lead box
            // quotes.
            GameServer.Server.SetReply("CMD_GET_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_GET_DIAMOND_RES\"},\"stBody\":{\"stCSGetDiamondRes\":{\"iResult\":0,\"iDiamond\":250}}}");
            // Alice at position 1 and Bob at position 4. On the hand-out panel Bob is the second
            // member entry, UIFamilyOfferItem#2.
            GameServer.Server.SetReply("CS_CMD_FAMILY_MEMBER_LIST_REQ", Reply("CS_CMD_FAMILY_MEMBER_LIST_RES", "stCSFamilyMemberListRes",
                "{\"astMember\":[{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"dwLevel\":12,\"bPosition\":1,\"dwContribute\":500,\"szOpenID\":\"alice\",\"dwJoinTime\":1}," +
                "{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"dwLevel\":30,\"bPosition\":4,\"dwContribute\":900,\"szOpenID\":\"bob\",\"dwJoinTime\":1}]}"));
        });
        // The rest room beds and the hand-out panel read this member list. Settle waits for its
        // reply before the test goes on.
        Singleton<FamilyManager>.GetInstance().RequestMemberList();
        GameHost.Settle();
    }

    /// <summary>Talks to the building NPC and opens the building list.</summary>
    private static void OpenBuildings()
    {
        GameHost.Tap("/FamilyMapContent/buildingNPC");
        GameHost.Tap("/UIRoot/CommonNPCTalk/clickBtn");
    }

    /// <summary>
    /// The library is the first slot. Its upgradePanel holds either the Build button or, while a
    /// build runs, the countdown group.
    /// </summary>
    private const string Library = List + "buildings[0]/upgradePanel/";

    [Fact]
    public void TheListAnnouncesABuildingThatRoseSinceItWasLastSeenOnce()
    {
        EnterMap();
        // Lowered after EnterMap, so the list compares a seen level of 1 with the server's level
        // 2. After the notice, the pref is raised to 2, so the notice shows only once.
        PlayerPrefs.SetInt("FamilyHouseLevel", 1);
        OpenBuildings();
        Assert.Contains("tipsLabel \"The rest room is now level 2.\"", GameHost.Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("FamilyHouseLevel"));
    }

    [Fact]
    public void TheBuildingNpcOpensTheListWithEachBuildingsLevelOrItsBuildButton()
    {
        EnterMap();
        OpenBuildings();
        // The list request carries the guild id 7 from the belong and brief info.
        Assert.Contains("\"ullFamilyGuid\":7", GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(List + "buildings[1]/level \"Lv.2\"", screen);
        // Two members against the rest room's capacity of 30; the rest room screen shows the same
        // figure.
        Assert.Contains(List + "buildings[1]/amount \"2/30\"", screen);
        Assert.Contains(List + "buildings[2]/level \"Lv.1\"", screen);
        Assert.Contains(Library + "upgradeBtn \"Build\" [tap]", screen);
        // An unbuilt building shows only the Build button, with no countdown group and no manage
        // button.
        Assert.DoesNotContain(Library + "upgradeGroup", screen);
        Assert.DoesNotContain(List + "buildings[0]/buildingManage", screen);
    }

    [Fact]
    public void BuildingTheLibraryConfirmsTheCostsSendsTheRequestAndReloadsTheList()
    {
        EnterMap();
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        // The box quotes the library's three build costs before anything is sent.
        Assert.Contains(Box + "content \"Build it for 100 build power,1 h,1000 guild money\"", GameHost.Screen());
        // Set after the box opens and before confirming, because the confirm sends the upgrade and
        // a success then reloads the list.
        GameServer.Server.SetReply("CS_CMD_UPGRADE_FAMILY_BUILD_REQ", Reply("CS_CMD_UPGRADE_FAMILY_BUILD_RES", "stCSUpgradeFamilyBuildRes", "{\"iResult\":0,\"bOpType\":1}"));
        // The reloaded list gives the library a tStartUpgradeTime, which swaps its Build button
        // for the countdown group.
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0,\"tStartUpgradeTime\":4000000000}]}"));
        GameHost.Tap(Box + "confirmButton");
        // bOpType 1 marks a build. The cancel test sends the same command with bOpType 2.
        Assert.Contains("\"chBuildingType\":1,\"bOpType\":1,\"chOpTimes\":1", GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ")[0].Json);
        // Two list requests: one on opening and one reload after the successful upgrade.
        Assert.Equal(2, GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ").Count);
        string screen = GameHost.Screen();
        // The expected text comes from the same helper the screen uses, given 3600 s, the 1 h the
        // box quoted.
        Assert.Contains(Library + "upgradeGroup/countDownLabel \"" + StringHelper.GetLeftTimeString(3600) + "\"", screen);
        Assert.Contains(Library + "upgradeGroup/cancelBtn \"Cancel\" [tap]", screen);
        Assert.DoesNotContain(Library + "upgradeBtn", screen);
    }

    [Fact]
    public void BuildingIsRefusedForANonLeaderLowPopularityTheGuildLevelCapOrShortMoney()
    {
        // First case: Alice is not the owner and has no rights, so the Build tap is refused before
        // any box opens.
        EnterMap(false);
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        Assert.Contains("tipsLabel \"Only the guild leader can do that.\"", GameHost.Screen());

        // Second case: popularity 10 is below the minimum of 50.
        EnterMap(true, 10);
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        Assert.Contains("tipsLabel \"The guild's popularity is too low for that.\"", GameHost.Screen());

        // Third case: guild level 1. The fourth building, buildings[3], asks for a higher guild
        // level and opens no confirm box.
        EnterMap(true, 100, 5000, 1);
        OpenBuildings();
        GameHost.Tap(List + "buildings[3]/upgradePanel/upgradeBtn");
        Assert.Contains("tipsLabel \"Raise the guild's level first.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());

        // Fourth case: 500 guild money is short of the 1000 the library costs. This check runs
        // only on confirm, and no upgrade request goes out.
        EnterMap(true, 100, 500);
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("tipsLabel \"The guild does not have enough guild money.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ"));
    }

    [Fact]
    public void ARefusedUpgradeShowsTheServersReasonAndDoesNotReloadTheList()
    {
        EnterMap();
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        // A non-zero iResult is a refusal. The tip shows, and the list is not reloaded, so only
        // the opening request is recorded.
        GameServer.Server.SetReply("CS_CMD_UPGRADE_FAMILY_BUILD_REQ", Reply("CS_CMD_UPGRADE_FAMILY_BUILD_RES", "stCSUpgradeFamilyBuildRes", "{\"iResult\":1,\"bOpType\":1}"));
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("tipsLabel \"The building could not be changed.\"", GameHost.Screen());
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ"));
    }

    /// <summary>The building list with the library being built.</summary>
    private static void OpenWithLibraryBuilding(bool leader = true)
    {
        EnterMap(leader);
        // Replaces EnterMap's list reply before opening, so the library reports a build in
        // progress.
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0,\"tStartUpgradeTime\":4000000000}]}"));
        OpenBuildings();
    }

    [Fact]
    public void CancellingABuildConfirmsThenSendsTheCancelOnlyForTheLeader()
    {
        OpenWithLibraryBuilding();
        // Cancelling opens its own box before anything is sent.
        GameHost.Tap(Library + "upgradeGroup/cancelBtn");
        Assert.Contains(Box + "content \"Cancel the building?\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        // Same request command as a build, told apart by bOpType 2.
        Assert.Contains("\"chBuildingType\":1,\"bOpType\":2,\"chOpTimes\":1", GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ")[0].Json);

        // For a non-owner, the cancel tap stops at the leader tip and opens no box.
        OpenWithLibraryBuilding(false);
        GameHost.Tap(Library + "upgradeGroup/cancelBtn");
        Assert.Contains("tipsLabel \"Only the guild leader can do that.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());
    }

    [Fact]
    public void SpeedingUpABuildNeedsTheLeadersLevelAfterTheDiamonds()
    {
        OpenWithLibraryBuilding();
        // Alice is level 12 in the hall's role list. After the diamond confirm, the level 20 check
        // refuses, and no upgrade request is sent.
        GameHost.Tap(Library + "upgradeGroup/quickenBtn");
        GameHost.Tap("/UICommonManager/UIQuickenUpgradePanel/confirmButton");
        Assert.Contains("tipsLabel \"Speeding up needs level 20.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ"));
    }

    [Fact]
    public void TheFactoryStaysClosedWhileTheGuildIsInDebt()
    {
        // Money -1 puts the guild in debt. The factory pref below matches the reply's level 1,
        // just as EnterMap's prefs match theirs, so the list opens with no level notice.
        EnterMap(true, 100, -1);
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":5,\"bLevel\":1,\"bTmpLevel\":1}]}"));
        PlayerPrefs.SetInt("FamilyProcessingFactoryLevel", 1);
        OpenBuildings();
        GameHost.Tap(List + "buildings[4]/buildingManage");
        string screen = GameHost.Screen();
        Assert.Contains("tipsLabel \"The guild is in debt; this building is closed until its money is back above zero.\"", screen);
        // The manage button stays shown and tappable. The debt refusal comes on the tap, and the
        // factory screen is not opened.
        Assert.Contains(List + "buildings[4]/buildingManage \"Manage Factory\" [tap]", screen);
    }

    /// <summary>
    /// Two item kinds with 3 and 5 pieces. The warehouse and hand-out tests count against these
    /// numbers.
    /// </summary>
    private const string Items = "{\"iNum\":2,\"astStoreItem\":[{\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":3},{\"chItemType\":1,\"iItemID\":3001,\"iItemNum\":5}]}";

    /// <summary>Opens the warehouse (level 1: 40 slots) from the building list, holding two kinds of item.</summary>
    private static void OpenStore(int firstReceiver = 77)
    {
        // Store level 1, which the warehouse shows as 40 slots.
        GameServer.Server.SetReply("STOREINFOREQ", Reply("STOREINFORES", "stCSFamilyStoreInfoRes", "{\"iStoreLvl\":1,\"iStoreTempLvl\":1}"));
        GameServer.Server.SetReply("LISTSTOREITEMREQ", Reply("LISTSTOREITEMRES", "stCSFamilyStoreListRes", Items));
        // Two hand-out records. firstReceiver sets who got the first one, so a role that is not in
        // the member list can be tried.
        GameServer.Server.SetReply("DISTRIBUTESTORERECORDREQ", Reply("DISTRIBUTESTORERECORDRES", "stCSDistributeStoreItemRecordRes",
            "{\"iNum\":2,\"astDistributeStoreItemRecord\":[{\"stStoreItem\":{\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":1},\"ullRecvRoleID\":" + firstReceiver + ",\"dwTimestamp\":1700000000}," +
            "{\"stStoreItem\":{\"chItemType\":1,\"iItemID\":3001,\"iItemNum\":2},\"ullRecvRoleID\":42,\"dwTimestamp\":1710000000}]}"));
        OpenBuildings();
        // The warehouse is the third slot, building type 3.
        GameHost.Tap(List + "buildings[2]/buildingManage");
    }

    private const string Main = Store + "mainPanel/";
    private const string Manage = Store + "managePanel/";
    private const string Dis = Store + "disItemPanel/";

    [Fact]
    public void TheWarehouseShowsItsItemsAndHowFullItIs()
    {
        EnterMap();
        OpenStore();
        // The warehouse info is asked for with guild id 7.
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("STOREINFOREQ")[0].Json);
        Assert.Single(GameServer.Server.RequestsOf("LISTSTOREITEMREQ"));
        string screen = GameHost.Screen();
        Assert.Contains(Main + "itemsScrollView/UIFamilyStoreItem/itemNumLabel \"3\"", screen);
        Assert.Contains(Main + "itemsScrollView/UIFamilyStoreItem#2/itemNumLabel \"5\"", screen);
        // The count is of item kinds, not pieces: 3 + 5 pieces fill two slots, shown as 2 of 40.
        Assert.Contains(Main + "storeUsePercentLabel \"2/40\"", screen);
        // The 40 slots span two pages, and the store opens on the first.
        Assert.Contains(Main + "pageIndexLabel \"1/2\"", screen);
        Assert.Contains(Main + "manageOrRecordEventListener \"Hand out\" [tap]", screen);
        Assert.DoesNotContain("/UIRoot/UIBuildingManageControl", screen);

        // The second page holds none of the two items, so the first item's count of 3 is gone from
        // the screen.
        GameHost.Tap(Main + "rightPageBtnListener");
        screen = GameHost.Screen();
        Assert.Contains(Main + "pageIndexLabel \"2/2\"", screen);
        Assert.DoesNotContain("itemNumLabel \"3\"", screen);
        // The page's slots are empty: a long press on any of them shows no tip.
        AssertALongPressOnEachSlotShowsNoTip(Main);
    }

    [Fact]
    public void LongPressingAnEmptySlotOnTheHandOutPanelsNextPageShowsNoTip()
    {
        EnterMap();
        OpenStore();
        GameHost.Tap(Main + "manageOrRecordEventListener");
        GameHost.Tap(Manage + "rightPageBtnListener");
        AssertALongPressOnEachSlotShowsNoTip(Manage);
    }

    private static void AssertALongPressOnEachSlotShowsNoTip(string panel)
    {
        // Presses each slot, holds it for one second of engine time, releases it and settles, so
        // long-press handling runs on every empty slot.
        foreach (UIFamilyStoreItem slot in Engine.FindByPath(panel + "itemsScrollView").GetComponentsInChildren<UIFamilyStoreItem>())
        {
            slot.itemCLickedListener.ForcePress(true);
            Engine.Run(1f);
            slot.itemCLickedListener.ForcePress(false);
            GameHost.Settle();
        }
        // The item tips window must not be on screen after all the presses.
        Assert.DoesNotContain("/UIItemTipsControl", GameHost.Screen());
    }

    [Fact]
    public void TheLeaderHandsAnItemToAMemberUpToTheCountInStock()
    {
        EnterMap();
        OpenStore();
        GameHost.Tap(Main + "manageOrRecordEventListener");
        // Picks Bob, the second member entry, then the first item, 2001, which has 3 in stock.
        GameHost.Tap(Manage + "membersScrollView/UIFamilyOfferItem#2/clickListener");
        GameHost.Tap(Manage + "itemsScrollView/UIFamilyStoreItem/itemCLickedListener");
        GameHost.Tap(Manage + "disGoodsBtnListener");
        Assert.Contains(Dis + "targetMemberNameLabel \"Bob\"", GameHost.Screen());
        // After three taps the count is held at 3, the whole stock, and the tip says there are no
        // more.
        GameHost.Tap(Dis + "addNumBtnListener");
        GameHost.Tap(Dis + "addNumBtnListener");
        GameHost.Tap(Dis + "addNumBtnListener");
        Assert.Contains("tipsLabel \"There are no more of that item.\"", GameHost.Screen());
        Assert.Contains(Dis + "disNumLabel \"3\"", GameHost.Screen());
        Engine.Run(2f);
        GameServer.Server.SetReply("DISTRIBUTESTOREITEMREQ", Reply("DISTRIBUTESTORERES", "stCSDistributeStoreItemRes",
            "{\"iResult\":0,\"stDistributeStoreItemRecord\":{\"stStoreItem\":{\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":3},\"ullRecvRoleID\":77,\"dwTimestamp\":1720000000}}"));
        GameHost.Tap(Dis + "disBtnListener");
        string sent = GameServer.Server.RequestsOf("DISTRIBUTESTOREITEMREQ")[0].Json;
        // The request carries item 2001, the count 3 and Bob's role 77.
        Assert.Contains("\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":3},\"ullRecvRoleID\":77", sent);
        string screen = GameHost.Screen();
        Assert.Contains("tipsLabel \"Item handed out.\"", screen);
        Assert.DoesNotContain(Dis, screen);
        // All 3 of item 2001 are handed out, so one kind remains, shown as 1 of 40, and the first
        // slot now shows item 3001's 5.
        Assert.Contains(Manage + "storeUsePercentLabel \"1/40\"", screen);
        Assert.Contains(Manage + "itemsScrollView/UIFamilyStoreItem/itemNumLabel \"5\"", screen);
    }

    [Fact]
    public void HandingOutNeedsAMemberAndAnItemChosenAndShowsARefusal()
    {
        // Each case starts from a fresh map. The first picks an item but no member; the second
        // picks a member but no item and then goes on to a server refusal.
        EnterMap();
        OpenStore();
        GameHost.Tap(Main + "manageOrRecordEventListener");
        GameHost.Tap(Manage + "itemsScrollView/UIFamilyStoreItem/itemCLickedListener");
        GameHost.Tap(Manage + "disGoodsBtnListener");
        Assert.Contains(Box + "content \"Choose a member first.\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");

        EnterMap();
        OpenStore();
        GameHost.Tap(Main + "manageOrRecordEventListener");
        GameHost.Tap(Manage + "membersScrollView/UIFamilyOfferItem#2/clickListener");
        GameHost.Tap(Manage + "disGoodsBtnListener");
        Assert.Contains(Box + "content \"Choose an item first.\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        // Dismissing the box leaves the hand-out panel closed.
        Assert.DoesNotContain(Dis, GameHost.Screen());

        GameHost.Tap(Manage + "itemsScrollView/UIFamilyStoreItem#2/itemCLickedListener");
        GameHost.Tap(Manage + "disGoodsBtnListener");
        GameServer.Server.SetReply("DISTRIBUTESTOREITEMREQ", Reply("DISTRIBUTESTORERES", "stCSDistributeStoreItemRes",
            "{\"iResult\":" + (int)PkgCS.emALLIANCE_CODE.emALLIANCE_CODE_DAILY_LIMIT + ",\"iExtraParam1\":2}"));
        GameHost.Tap(Dis + "disBtnListener");
        string screen = GameHost.Screen();
        Assert.Contains("tipsLabel \"That member can receive only 2 more today.\"", screen);
        Assert.Contains(Manage + "itemsScrollView/UIFamilyStoreItem#2/itemNumLabel \"5\"", screen);
    }

    [Fact]
    public void AMemberSeesTheHandOutRecordsInsteadOfTheManagePanel()
    {
        EnterMap(false);
        OpenStore();
        // For a member, the records are asked for with guild id 7 as the warehouse opens. The same
        // button then shows them instead of the manage panel.
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("DISTRIBUTESTORERECORDREQ")[0].Json);
        GameHost.Tap(Main + "manageOrRecordEventListener");
        string screen = GameHost.Screen();
        // Role 77 is shown by the name Bob from the member list, and the count comes from the
        // record's iItemNum.
        Assert.Contains(Store + "recordsPanel/recordScrollView/UIFamilyStoreRecordItem/recordDesLabel \"Bob received on 11/14: Small Chest x1\"", screen);
        Assert.Contains(Store + "recordsPanel/recordScrollView/UIFamilyStoreRecordItem#2/recordDesLabel \"Alice received on 3/9: Leader EXP Potion x2\"", screen);
        Assert.DoesNotContain(Manage, screen);
    }

    [Fact]
    public void ARecordForAMemberWhoLeftStillShowsWithTheOthers()
    {
        EnterMap(false);
        // Role 99 is not in the member list. The test checks that Alice's record still shows as
        // the second entry.
        OpenStore(99);
        GameHost.Tap(Main + "manageOrRecordEventListener");
        Assert.Contains(Store + "recordsPanel/recordScrollView/UIFamilyStoreRecordItem#2/recordDesLabel \"Alice received on 3/9: Leader EXP Potion x2\"", GameHost.Screen());
    }

    /// <summary>The building list with the library at level 2 and the factory at level 1.</summary>
    private static void OpenBuildingsWithLibraryAndFactory(bool leader = true)
    {
        EnterMap(leader);
        // Both prefs match the levels in the reply below, so the list opens with no level notice.
        PlayerPrefs.SetInt("FamilyLibraryLevel", 2);
        PlayerPrefs.SetInt("FamilyProcessingFactoryLevel", 1);
        // The library is now built at level 2, so its slot gets a manage button. The factory, type
        // 5, sits in buildings[4].
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":4,\"astBuildBase\":[{\"bType\":1,\"bLevel\":2,\"bTmpLevel\":2},{\"bType\":2,\"bLevel\":2,\"bTmpLevel\":2},{\"bType\":3,\"bLevel\":1,\"bTmpLevel\":1},{\"bType\":5,\"bLevel\":1,\"bTmpLevel\":1}]}"));
        OpenBuildings();
    }

    private const string Rest = "/UIRoot/UIRestRoomControl/";

    [Fact]
    public void TheRestRoomShowsItsCapacityAndTheMembersBedsByPageAndClosesBackToTheList()
    {
        EnterMap();
        OpenBuildings();
        GameHost.Tap(List + "buildings[1]/buildingManage");
        string screen = GameHost.Screen();
        Assert.Contains(Rest + "buildBaseInfoPanel/containNum \"2/30\"", screen);
        Assert.Contains(Rest + "buildBaseInfoPanel/levelLabel \"2\"", screen);
        // The owner's bed shows a coloured Leader mark in markup before her name. Bob is in the
        // second bed.
        Assert.Contains(Rest + "bedRoom/beds[0]/_name3 \"[ffa800]Leader[-]\\nAlice\"", screen);
        Assert.Contains(Rest + "bedRoom/beds[1]/_name1 \"Bob\"", screen);
        // The rest room splits its beds into four pages, and the first page has no left page
        // button.
        Assert.Contains(Rest + "bedRoom/pageLabel \"1/4\"", screen);
        Assert.DoesNotContain(Rest + "bedRoom/leftPageBtn", screen);
        GameHost.Tap(Rest + "bedRoom/rightPageBtn");
        Assert.Contains(Rest + "bedRoom/pageLabel \"2/4\"", GameHost.Screen());
        // Both members are on page 1, so Bob's name is gone from page 2.
        Assert.DoesNotContain("\"Bob\"", GameHost.Screen());

        // Closing returns to the building list, not to the map.
        GameHost.Tap(Rest + "closeBtn");
        Assert.DoesNotContain(Rest, GameHost.Screen());
        Assert.Contains(List + "buildings[1]/buildingManage", GameHost.Screen());
    }

    private const string Lib = "/UIRoot/UILibraryControl/";

    [Fact]
    public void TheLibraryListsItsSkillsAndLearningOneConfirmsTheCostsAndSendsIt()
    {
        OpenBuildingsWithLibraryAndFactory();
        // Skill 1 is learned at level 1, and skill 2 is not learned.
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_INFO_REQ", Reply("CS_CMD_FAMILY_LIBRARY_INFO_RES", "stCSFamilyLibraryInfoRes",
            "{\"iResult\":0,\"astSkill\":[{\"bSkillId\":1,\"bSkillLevel\":1,\"bSkillTmpLevel\":1},{\"bSkillId\":2,\"bSkillLevel\":0,\"bSkillTmpLevel\":0}]}"));
        GameHost.Tap(List + "buildings[0]/buildingManage");
        string screen = GameHost.Screen();
        Assert.Contains(Lib + "libraryBaseInfoPanel/levelLabel \"2\"", screen);
        Assert.Contains(Lib + "skillList/Items/UISkillItem1/LV \"Lv1\"", screen);
        Assert.Contains(Lib + "skillList/Items/UISkillItem2/LV \"Not learned\"", screen);

        GameHost.Tap(Lib + "skillList/Items/UISkillItem2");
        Assert.Contains(Lib + "skillBaseInfoPanel/skillName \"Iron Skin\"", GameHost.Screen());
        Assert.Contains(Lib + "skillBaseInfoPanel/upgradeBtn \"Learn\" [tap]", GameHost.Screen());
        GameHost.Tap(Lib + "skillBaseInfoPanel/upgradeBtn");
        // Learning quotes its costs in the same box and format as building.
        Assert.Contains(Box + "content \"Build it for 150 build power,1 h,1500 guild money\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ", Reply("CS_CMD_FAMILY_LIBRARY_SKILL_OPER_RES", "stCSFamilyLibrarySkillOperRes", "{\"iResult\":0,\"dwSkillID\":2,\"bOpType\":1}"));
        // The reload after learning gives skill 2 a start time, so its level label turns to the
        // learning text.
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_INFO_REQ", Reply("CS_CMD_FAMILY_LIBRARY_INFO_RES", "stCSFamilyLibraryInfoRes",
            "{\"iResult\":0,\"astSkill\":[{\"bSkillId\":1,\"bSkillLevel\":1,\"bSkillTmpLevel\":1},{\"bSkillId\":2,\"bSkillLevel\":0,\"bSkillTmpLevel\":0,\"tStartUpgradeTime\":4000000000}]}"));
        GameHost.Tap(Box + "confirmButton");
        // The skill request counts with bOpTimes, where building requests use chOpTimes.
        Assert.Contains("\"dwSkillID\":2,\"bOpType\":1,\"bOpTimes\":1", GameServer.Server.RequestsOf("CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ")[0].Json);
        // Two info requests: one on opening and one reload after the successful learn.
        Assert.Equal(2, GameServer.Server.RequestsOf("CS_CMD_FAMILY_LIBRARY_INFO_REQ").Count);
        Assert.Contains(Lib + "skillList/Items/UISkillItem2/LV \"" + Localization.instance.Get("FAMILY_LEARNING") + "\"", GameHost.Screen());
    }

    [Fact]
    public void LearningASkillIsRefusedForANonLeaderAndAboveTheLibrarysLevel()
    {
        OpenBuildingsWithLibraryAndFactory(false);
        // A bare result with no skills is enough here, since the leader check refuses before
        // anything else.
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_INFO_REQ", Reply("CS_CMD_FAMILY_LIBRARY_INFO_RES", "stCSFamilyLibraryInfoRes", "{\"iResult\":0}"));
        GameHost.Tap(List + "buildings[0]/buildingManage");
        GameHost.Tap(Lib + "skillList/Items/UISkillItem2");
        GameHost.Tap(Lib + "skillBaseInfoPanel/upgradeBtn");
        Assert.Contains("tipsLabel \"Only the guild leader can do that.\"", GameHost.Screen());

        OpenBuildingsWithLibraryAndFactory();
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_INFO_REQ", Reply("CS_CMD_FAMILY_LIBRARY_INFO_RES", "stCSFamilyLibraryInfoRes",
            "{\"iResult\":0,\"astSkill\":[{\"bSkillId\":1,\"bSkillLevel\":2,\"bSkillTmpLevel\":2},{\"bSkillId\":2,\"bSkillLevel\":1,\"bSkillTmpLevel\":1}]}"));
        GameHost.Tap(List + "buildings[0]/buildingManage");
        GameHost.Tap(Lib + "skillList/Items/UISkillItem2");
        GameHost.Tap(Lib + "skillBaseInfoPanel/upgradeBtn");
        Assert.Contains("tipsLabel \"Raise the library's level first.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ"));
    }

    /// <summary>A skill being learned has 100 s left; looking at a skill and closing it back to the library keeps that countdown, whose end reloads the skills.</summary>
    [Fact]
    public void ClosingASkillsPageKeepsTheLearningCountdown()
    {
        OpenBuildingsWithLibraryAndFactory();
        // Started 3500 s ago against the 1 h learn time quoted in the box, so 3600 − 3500 = 100 s
        // are left.
        long start = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3500;
        GameServer.Server.SetReply("CS_CMD_FAMILY_LIBRARY_INFO_REQ", Reply("CS_CMD_FAMILY_LIBRARY_INFO_RES", "stCSFamilyLibraryInfoRes",
            "{\"iResult\":0,\"astSkill\":[{\"bSkillId\":1,\"bSkillLevel\":1,\"bSkillTmpLevel\":1},{\"bSkillId\":2,\"bSkillLevel\":0,\"bSkillTmpLevel\":0,\"tStartUpgradeTime\":" + start + "}]}"));
        GameHost.Tap(List + "buildings[0]/buildingManage");
        // The building data reloads once on opening and would set the countdown again; let it pass first.
        Engine.Run(5f);
        GameHost.Tap(Lib + "skillList/Items/UISkillItem2");
        GameHost.Tap(Lib + "closeBtn");
        Assert.Contains(Lib + "libraryBaseInfoPanel/levelLabel \"2\"", GameHost.Screen());
        // Counted after the reopen, so that only the countdown's own reload adds to it.
        int asked = GameServer.Server.RequestsOf("CS_CMD_FAMILY_LIBRARY_INFO_REQ").Count;
        // 101 s more than covers what is left after the 5 s already run, so the countdown ends and
        // asks once more.
        Engine.Run(101f);
        GameHost.Settle();
        Assert.Equal(asked + 1, GameServer.Server.RequestsOf("CS_CMD_FAMILY_LIBRARY_INFO_REQ").Count);
    }

    private const string Fusion = "/UIRoot/UIFamilyProcessingFactoryControl/juexingFusion/";

    /// <summary>The factory with three fusions left today; Alice holds five Fusion Stones (two a fusion).</summary>
    private static void OpenFactory()
    {
        OpenBuildingsWithLibraryAndFactory();
        // Five stones of item 4001 and 5000 money. The reply below gives three fusions left today.
        MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(BaseGoodsUtil.CreateBaseItem(4001, 5));
        MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney = 5000;
        GameServer.Server.SetReply("CS_CMD_FAMILY_EXCHANGE_INFO_REQ", Reply("CS_CMD_FAMILY_EXCHANGE_INFO_RES", "stCSExchangeInfoRsp", "{\"iResult\":0,\"wLeftTimes\":3}"));
        GameHost.Tap(List + "buildings[4]/buildingManage");
    }

    [Fact]
    public void TheFactoryFusesTheChosenCountAndShowsWhatIsLeft()
    {
        OpenFactory();
        string screen = GameHost.Screen();
        Assert.Contains(Fusion + "inputFusionItemArr[0]/nameLabel \"Fusion Stone\"", screen);
        Assert.Contains(Fusion + "outputFusionItem/nameLabel \"Royal Chest\"", screen);
        GameHost.Tap(Fusion + "commonExchangePanel/addButton");
        GameHost.Tap(Fusion + "commonExchangePanel/addButton");
        screen = GameHost.Screen();
        // Two fusions at two stones each need 4 of the 5 held.
        Assert.Contains(Fusion + "inputFusionItemArr[0]/leftNumLabel \"4/5\"", screen);
        // Two fusions chosen of the three left today.
        Assert.Contains(Fusion + "fusionLeftCntLabel \"2/3\"", screen);
        // 20 contribution per fusion: 2 × 20 = 40 of Alice's 500.
        Assert.Contains(Fusion + "contributionCostValLabel \"40/500\"", screen);
        Assert.Contains(Fusion + "moneyCostValLabel \"1000\"", screen);
        GameServer.Server.SetReply("CS_CMD_FAMILY_EXCHANGE_ITEM_REQ", Reply("CS_CMD_FAMILY_EXCHANGE_ITEM_RES", "stCSExchangeItemRsp",
            "{\"iResult\":0,\"wNum\":2,\"wLeftTimes\":1,\"dwContribution\":460,\"dwMoney\":4000}"));
        GameHost.Tap(Fusion + "commonExchangePanel/confirmButton");
        Assert.Contains("\"wNum\":2", GameServer.Server.RequestsOf("CS_CMD_FAMILY_EXCHANGE_ITEM_REQ")[0].Json);
        // 5 − 4 = 1 stone stays in the backpack.
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
        screen = GameHost.Screen();
        // After a success the chosen count goes back to 0, so the labels read 0 of 1 left and 0 of
        // 460 contribution.
        Assert.Contains(Fusion + "fusionLeftCntLabel \"0/1\"", screen);
        Assert.Contains(Fusion + "contributionCostValLabel \"0/460\"", screen);
    }

    [Fact]
    public void FusingMoreThanTheStonesAllowIsRefusedWithItsTip()
    {
        OpenFactory();
        GameHost.Tap(Fusion + "commonExchangePanel/addButton");
        GameHost.Tap(Fusion + "commonExchangePanel/addButton");
        GameHost.Tap(Fusion + "commonExchangePanel/addButton");
        // Three fusions need 6 stones, more than the 5 held, so the number is marked in colour
        // markup. The confirm is refused without a request.
        Assert.Contains(Fusion + "inputFusionItemArr[0]/leftNumLabel \"[ff0000]6[-]/5\"", GameHost.Screen());
        GameHost.Tap(Fusion + "commonExchangePanel/confirmButton");
        Assert.Contains("\"" + Localization.instance.Get("JuexingFusionNotEnoughItem") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_EXCHANGE_ITEM_REQ"));
    }

    private const string Steward = "/UIRoot/UIInteralNPCControl/";

    /// <summary>Talks to the guild-affairs steward as the leader and goes on to its buttons.</summary>
    private static void OpenSteward()
    {
        EnterMap();
        GameHost.Tap("/FamilyMapContent/interNPC");
        // Switches the steward from its talk text to the button grid.
        GameHost.Tap(Steward + "talkPanel/switchTalkState");
    }

    [Fact]
    public void TheStewardShowsTheVolunteerAndTheLeaderRejectsThem()
    {
        OpenSteward();
        GameServer.Server.SetReply("CS_CMD_FAMILY_ZIJIAN_INFO_REQ", Reply("CS_CMD_FAMILY_ZIJIAN_INFO_RES", "stCSFamilyZijianInfoRes",
            "{\"iResult\":0,\"szZijianName\":\"Bob\",\"szOwnerName\":\"Alice\",\"ullTime\":0}"));
        GameHost.Tap(Steward + "funcpanel/btnGrid/RejectLeaderVolunteer");
        // ullTime 0 gives the "0 hours" in the message. The names come from szZijianName and
        // szOwnerName.
        Assert.Contains(Steward + "rejectLeaderBox/label \"Bob wants to lead the guild. Alice, unless you reject within 0 hours, Bob becomes the leader.\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_REJECT_ZIJIAN_REQ", Reply("CS_CMD_FAMILY_REJECT_ZIJIAN_RES", "stCSFamilyRejectZijianRes", "{\"iResult\":0}"));
        GameHost.Tap(Steward + "rejectLeaderBox/confirmButton");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_REJECT_ZIJIAN_REQ"));
        // A successful reject shows its tip and closes the box.
        Assert.Contains("tipsLabel \"You turned the volunteer down; you stay the guild leader.\"", GameHost.Screen());
        Assert.DoesNotContain(Steward + "rejectLeaderBox", GameHost.Screen());
    }

    [Fact]
    public void AskingToLeadShowsTheCostAndSendsTheRequest()
    {
        OpenSteward();
        GameHost.Tap(Steward + "funcpanel/btnGrid/wantBeLeader");
        Assert.Contains(Steward + "wantBeLeaderBox/content \"Ask to become the guild leader for 200 diamonds?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_ZIJIAN_OWNER_REQ", Reply("CS_CMD_FAMILY_ZIJIAN_OWNER_RES", "stCSFamilyZijianOwnerRes", "{\"iResult\":0}"));
        // The request is sent only on confirm, after the box has quoted the 200 diamonds.
        GameHost.Tap(Steward + "wantBeLeaderBox/confirmButton");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_ZIJIAN_OWNER_REQ"));
    }

    [Fact]
    public void DisbandingWaitsForTheTenSecondCountdown()
    {
        OpenSteward();
        GameHost.Tap(Steward + "funcpanel/btnGrid/dismissFamily");
        // The box opens counting from 10s with no confirm button. 11 s of engine time passes the
        // countdown so the button appears.
        Assert.Contains(Steward + "dismissBox/count \"10s\"", GameHost.Screen());
        Assert.DoesNotContain(Steward + "dismissBox/confirmButton", GameHost.Screen());
        Engine.Run(11f);
        GameServer.Server.SetReply("CS_CMD_FAMILY_DISMISS_REQ", Reply("CS_CMD_FAMILY_DISMISS_RES", "stCSFamilyDismissRes", "{\"iResult\":0}"));
        GameHost.Tap(Steward + "dismissBox/confirmButton");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_DISMISS_REQ"));
        // After a successful disband, the manager reports no guild.
        Assert.False(Singleton<FamilyManager>.GetInstance().HasFamily());
    }

    [Fact]
    public void ReopeningTheDisbandBoxStartsTheCountdownAgain()
    {
        OpenSteward();
        GameHost.Tap(Steward + "funcpanel/btnGrid/dismissFamily");
        // The first countdown has run out before cancel, yet reopening starts again from 10s with
        // no confirm button.
        Engine.Run(11f);
        GameHost.Tap(Steward + "dismissBox/cancelButton");
        GameHost.Tap(Steward + "funcpanel/btnGrid/dismissFamily");
        Assert.Contains(Steward + "dismissBox/count \"10s\"", GameHost.Screen());
        Assert.DoesNotContain(Steward + "dismissBox/confirmButton", GameHost.Screen());
    }

    [Fact]
    public void AMemberOnlySeesWhoWantsToLead()
    {
        EnterMap(false);
        GameHost.Tap("/FamilyMapContent/interNPC");
        GameHost.Tap(Steward + "talkPanel/switchTalkState");
        string screen = GameHost.Screen();
        // With no rights, the grid offers only the button to see who wants to lead, and no disband
        // or reject buttons.
        Assert.Contains(Steward + "funcpanel/btnGrid/watchWantBeLeader \"Who wants to lead\" [tap]", screen);
        Assert.DoesNotContain("dismissFamily", screen);
        Assert.DoesNotContain("RejectLeaderVolunteer", screen);
    }

    [Fact]
    public void TheStewardsUpgradeAsksTheGuildLevelsCostAndItsInfoIsNotOpen()
    {
        OpenSteward();
        GameHost.Tap(Steward + "funcpanel/btnGrid/interInfo");
        // The info button only shows the not-open text.
        Assert.Contains("\"" + Localization.instance.Get("TASK_SYSTEM_NOT_OPEN") + "\"", GameHost.Screen());
        GameHost.Tap(Steward + "funcpanel/btnGrid/building");
        // The costs quoted are for raising the level 2 guild.
        Assert.Contains(Box + "content \"Upgrade the guild for 300 build power and 3000 guild money?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_UPGRADE_REQ", Reply("CS_CMD_FAMILY_UPGRADE_RES", "stCSFamilyUpgradeRes", "{\"iResult\":0}"));
        GameHost.Tap(Box + "confirmButton");
        // The request asks for level 3, one above the brief info's level 2.
        Assert.Contains("\"dwLevel\":3", GameServer.Server.RequestsOf("CS_CMD_FAMILY_UPGRADE_REQ")[0].Json);
    }
}
