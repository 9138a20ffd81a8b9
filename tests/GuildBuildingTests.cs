using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class GuildBuildingTests
{
    private const string List = "/UIRoot/UIBuildingManageControl/";
    private const string Store = "/UIRoot/UIFamilyStoreControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";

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
        GuildShopTests.EnterGuildMap(money, delegate
        {
            PlayerPrefs.SetInt("FamilyHouseLevel", 2);
            PlayerPrefs.SetInt("FamilySotrageLevel", 1);
            GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes",
                "{\"bStatus\":2,\"ullFamilyGUID\":7,\"dwContribution\":500,\"ullOwnerRoleID\":" + (leader ? 42 : 77) + "}"));
            GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Reply("CS_CMD_FAMILY_BRIEF_INFO_RES", "stCSFamilyBriefInfoRes",
                "{\"ullFamilyGUID\":7,\"dwLevel\":" + guildLevel + ",\"iMoney\":" + money + ",\"dwCurMemberNum\":2,\"dwMinPopularity\":50,\"dwPopularity\":" + popularity + ",\"dwConstructPower\":500}"));
            GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
                "{\"bBuildNum\":3,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0},{\"bType\":2,\"bLevel\":2,\"bTmpLevel\":2},{\"bType\":3,\"bLevel\":1,\"bTmpLevel\":1}]}"));
            GameServer.Server.SetReply("CMD_GET_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_GET_DIAMOND_RES\"},\"stBody\":{\"stCSGetDiamondRes\":{\"iResult\":0,\"iDiamond\":250}}}");
            GameServer.Server.SetReply("CS_CMD_FAMILY_MEMBER_LIST_REQ", Reply("CS_CMD_FAMILY_MEMBER_LIST_RES", "stCSFamilyMemberListRes",
                "{\"astMember\":[{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"dwLevel\":12,\"bPosition\":1,\"dwContribute\":500,\"szOpenID\":\"alice\",\"dwJoinTime\":1}," +
                "{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"dwLevel\":30,\"bPosition\":4,\"dwContribute\":900,\"szOpenID\":\"bob\",\"dwJoinTime\":1}]}"));
        });
        Singleton<FamilyManager>.GetInstance().RequestMemberList();
        GameHost.Settle();
    }

    /// <summary>Talks to the building NPC and opens the building list.</summary>
    private static void OpenBuildings()
    {
        GameHost.Tap("/FamilyMapContent/buildingNPC");
        GameHost.Tap("/UIRoot/CommonNPCTalk/clickBtn");
    }

    private const string Library = List + "buildings[0]/upgradePanel/";

    [Fact]
    public void TheListAnnouncesABuildingThatRoseSinceItWasLastSeenOnce()
    {
        EnterMap();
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
        Assert.Contains("\"ullFamilyGuid\":7", GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(List + "buildings[1]/level \"Lv.2\"", screen);
        Assert.Contains(List + "buildings[1]/amount \"2/30\"", screen);
        Assert.Contains(List + "buildings[2]/level \"Lv.1\"", screen);
        Assert.Contains(Library + "upgradeBtn \"Build\" [tap]", screen);
        Assert.DoesNotContain(Library + "upgradeGroup", screen);
        Assert.DoesNotContain(List + "buildings[0]/buildingManage", screen);
    }

    [Fact]
    public void BuildingTheLibraryConfirmsTheCostsSendsTheRequestAndReloadsTheList()
    {
        EnterMap();
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        Assert.Contains(Box + "content \"Build it for 100 build power,1 h,1000 guild money\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_UPGRADE_FAMILY_BUILD_REQ", Reply("CS_CMD_UPGRADE_FAMILY_BUILD_RES", "stCSUpgradeFamilyBuildRes", "{\"iResult\":0,\"bOpType\":1}"));
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0,\"tStartUpgradeTime\":4000000000}]}"));
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"chBuildingType\":1,\"bOpType\":1,\"chOpTimes\":1", GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ")[0].Json);
        Assert.Equal(2, GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ").Count);
        string screen = GameHost.Screen();
        Assert.Contains(Library + "upgradeGroup/countDownLabel \"" + StringHelper.GetLeftTimeString(3600) + "\"", screen);
        Assert.Contains(Library + "upgradeGroup/cancelBtn \"Cancel\" [tap]", screen);
        Assert.DoesNotContain(Library + "upgradeBtn", screen);
    }

    [Fact]
    public void BuildingIsRefusedForANonLeaderLowPopularityTheGuildLevelCapOrShortMoney()
    {
        EnterMap(false);
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        Assert.Contains("tipsLabel \"Only the guild leader can do that.\"", GameHost.Screen());

        EnterMap(true, 10);
        OpenBuildings();
        GameHost.Tap(Library + "upgradeBtn");
        Assert.Contains("tipsLabel \"The guild's popularity is too low for that.\"", GameHost.Screen());

        EnterMap(true, 100, 5000, 1);
        OpenBuildings();
        GameHost.Tap(List + "buildings[3]/upgradePanel/upgradeBtn");
        Assert.Contains("tipsLabel \"Raise the guild's level first.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());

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
        GameServer.Server.SetReply("CS_CMD_UPGRADE_FAMILY_BUILD_REQ", Reply("CS_CMD_UPGRADE_FAMILY_BUILD_RES", "stCSUpgradeFamilyBuildRes", "{\"iResult\":1,\"bOpType\":1}"));
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("tipsLabel \"The building could not be changed.\"", GameHost.Screen());
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ"));
    }

    /// <summary>The building list with the library being built.</summary>
    private static void OpenWithLibraryBuilding(bool leader = true)
    {
        EnterMap(leader);
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":1,\"bLevel\":0,\"bTmpLevel\":0,\"tStartUpgradeTime\":4000000000}]}"));
        OpenBuildings();
    }

    [Fact]
    public void CancellingABuildConfirmsThenSendsTheCancelOnlyForTheLeader()
    {
        OpenWithLibraryBuilding();
        GameHost.Tap(Library + "upgradeGroup/cancelBtn");
        Assert.Contains(Box + "content \"Cancel the building?\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"chBuildingType\":1,\"bOpType\":2,\"chOpTimes\":1", GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ")[0].Json);

        OpenWithLibraryBuilding(false);
        GameHost.Tap(Library + "upgradeGroup/cancelBtn");
        Assert.Contains("tipsLabel \"Only the guild leader can do that.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());
    }

    [Fact]
    public void SpeedingUpABuildNeedsTheLeadersLevelAfterTheDiamonds()
    {
        OpenWithLibraryBuilding();
        GameHost.Tap(Library + "upgradeGroup/quickenBtn");
        GameHost.Tap("/UICommonManager/UIQuickenUpgradePanel/confirmButton");
        Assert.Contains("tipsLabel \"Speeding up needs level 20.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_UPGRADE_FAMILY_BUILD_REQ"));
    }

    [Fact]
    public void TheFactoryStaysClosedWhileTheGuildIsInDebt()
    {
        EnterMap(true, 100, -1);
        GameServer.Server.SetReply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ", Reply("CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES", "stCSGetFamilyBuildBaseInfoRes",
            "{\"bBuildNum\":1,\"astBuildBase\":[{\"bType\":5,\"bLevel\":1,\"bTmpLevel\":1}]}"));
        PlayerPrefs.SetInt("FamilyProcessingFactoryLevel", 1);
        OpenBuildings();
        GameHost.Tap(List + "buildings[4]/buildingManage");
        string screen = GameHost.Screen();
        Assert.Contains("tipsLabel \"The guild is in debt; this building is closed until its money is back above zero.\"", screen);
        Assert.Contains(List + "buildings[4]/buildingManage \"Manage Factory\" [tap]", screen);
    }

    private const string Items = "{\"iNum\":2,\"astStoreItem\":[{\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":3},{\"chItemType\":1,\"iItemID\":3001,\"iItemNum\":5}]}";

    /// <summary>Opens the warehouse (level 1: 40 slots) from the building list, holding two kinds of item.</summary>
    private static void OpenStore()
    {
        GameServer.Server.SetReply("STOREINFOREQ", Reply("STOREINFORES", "stCSFamilyStoreInfoRes", "{\"iStoreLvl\":1,\"iStoreTempLvl\":1}"));
        GameServer.Server.SetReply("LISTSTOREITEMREQ", Reply("LISTSTOREITEMRES", "stCSFamilyStoreListRes", Items));
        GameServer.Server.SetReply("DISTRIBUTESTORERECORDREQ", Reply("DISTRIBUTESTORERECORDRES", "stCSDistributeStoreItemRecordRes",
            "{\"iNum\":2,\"astDistributeStoreItemRecord\":[{\"stStoreItem\":{\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":1},\"ullRecvRoleID\":77,\"dwTimestamp\":1700000000}," +
            "{\"stStoreItem\":{\"chItemType\":1,\"iItemID\":3001,\"iItemNum\":2},\"ullRecvRoleID\":42,\"dwTimestamp\":1710000000}]}"));
        OpenBuildings();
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
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("STOREINFOREQ")[0].Json);
        Assert.Single(GameServer.Server.RequestsOf("LISTSTOREITEMREQ"));
        string screen = GameHost.Screen();
        Assert.Contains(Main + "itemsScrollView/UIFamilyStoreItem/itemNumLabel \"3\"", screen);
        Assert.Contains(Main + "itemsScrollView/UIFamilyStoreItem#2/itemNumLabel \"5\"", screen);
        Assert.Contains(Main + "storeUsePercentLabel \"2/40\"", screen);
        Assert.Contains(Main + "pageIndexLabel \"1/2\"", screen);
        Assert.Contains(Main + "manageOrRecordEventListener \"Hand out\" [tap]", screen);
        Assert.DoesNotContain("/UIRoot/UIBuildingManageControl", screen);

        GameHost.Tap(Main + "rightPageBtnListener");
        screen = GameHost.Screen();
        Assert.Contains(Main + "pageIndexLabel \"2/2\"", screen);
        Assert.DoesNotContain("itemNumLabel \"3\"", screen);
    }

    [Fact]
    public void TheLeaderHandsAnItemToAMemberUpToTheCountInStock()
    {
        EnterMap();
        OpenStore();
        GameHost.Tap(Main + "manageOrRecordEventListener");
        GameHost.Tap(Manage + "membersScrollView/UIFamilyOfferItem#2/clickListener");
        GameHost.Tap(Manage + "itemsScrollView/UIFamilyStoreItem/itemCLickedListener");
        GameHost.Tap(Manage + "disGoodsBtnListener");
        Assert.Contains(Dis + "targetMemberNameLabel \"Bob\"", GameHost.Screen());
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
        Assert.Contains("\"chItemType\":1,\"iItemID\":2001,\"iItemNum\":3},\"ullRecvRoleID\":77", sent);
        string screen = GameHost.Screen();
        Assert.Contains("tipsLabel \"Item handed out.\"", screen);
        Assert.DoesNotContain(Dis, screen);
        Assert.Contains(Manage + "storeUsePercentLabel \"1/40\"", screen);
        Assert.Contains(Manage + "itemsScrollView/UIFamilyStoreItem/itemNumLabel \"5\"", screen);
    }

    [Fact]
    public void HandingOutNeedsAMemberAndAnItemChosenAndShowsARefusal()
    {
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
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("DISTRIBUTESTORERECORDREQ")[0].Json);
        GameHost.Tap(Main + "manageOrRecordEventListener");
        string screen = GameHost.Screen();
        Assert.Contains(Store + "recordsPanel/recordScrollView/UIFamilyStoreRecordItem/recordDesLabel \"Bob received on 11/14: Small Chest x1\"", screen);
        Assert.Contains(Store + "recordsPanel/recordScrollView/UIFamilyStoreRecordItem#2/recordDesLabel \"Alice received on 3/9: Leader EXP Potion x2\"", screen);
        Assert.DoesNotContain(Manage, screen);
    }
}
