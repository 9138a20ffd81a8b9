/*
 * Exercises the guild map from login to leaving. EnterMap scripts the whole way in, setting each
 * server reply before the tap or call that sends its request, then asks the map manager to check
 * members and enter, and settles. Tests then drive the joystick, dance button, NPC, top bar and
 * guild buttons, or push server notifications about other players, and check the state machine,
 * object positions, screen text and request JSON. Server positions are in thousandths of a world
 * unit, so x 1000, z 2000 stands the leader at (1, 0, 2), and reports are multiplied back by 1000.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Prefix for the map's own UI; its dance button being tappable is how the tests tell the map
    /// screen is showing and not covered.
    /// </summary>
    private const string Main = "/UIRoot/UIFamilyMapMainControl/";

    /// <summary>
    /// Guild GUID 7 named Oaks with owner 42, Alice; the enter request is expected to carry role 42
    /// and guild 7.
    /// </summary>
    private const string BelongReply = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_BELONG_INFO_RES\"},\"stBody\":{\"stCSFamilyBelongInfoRes\":" +
        "{\"iResult\":0,\"bStatus\":2,\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"ullOwnerRoleID\":42,\"szOwnerRoleName\":\"Alice\"}}}";

    /// <summary>
    /// Success with a position of x 1000, z 2000, which the first test expects as (1, 0, 2).
    /// </summary>
    private const string EnterReply = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_ENTER_SCENE_RSP\"},\"stBody\":{\"stCsFamilyEnterSceneRsp\":" +
        "{\"bSuccess\":0,\"stPos\":{\"x\":1000,\"z\":2000},\"iEulerAngles\":90000}}}";

    /// <summary>
    /// Alice (a warrior, character 1001, unless the role list says otherwise) of the guild Oaks logs in and enters the guild map. The guild
    /// hub's "My guild → Enter map" button (UIMyFamilyTabControl) calls the map manager the same way.
    /// </summary>
    private static void EnterMap(int coinPurchasesLeft = 0, string roleList = GameHost.OneRole)
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        // The role list reply is set before the server screen's enter tap, and the login reply
        // only after it, ahead of the role confirm.
        GameServer.Server.SetReply("CSCMDC104", roleList);
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", BelongReply);
        // coinPurchasesLeft becomes dwBuyCoinLeftTimes, which decides whether the gold button buys
        // anything.
        GameServer.Server.SetReply("CSCMD_DIAMOND_CONSUME_INFO_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DIAMOND_CONSUME_INFO_RES\"},\"stBody\":{\"stCSDiamondConsumeInfoRes\":{\"iResult\":0,\"dwBuyCoinLeftTimes\":" + coinPurchasesLeft + "}}}");
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameServer.Server.SetReply("CS_CMD_FAMILY_ENTER_SCENE_REQ", EnterReply);
        // The diamond balance 250, which the top bar later shows.
        GameServer.Server.SetReply("CMD_GET_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_GET_DIAMOND_RES\"},\"stBody\":{\"stCSGetDiamondRes\":{\"iResult\":0,\"iDiamond\":250}}}");
        // The member list holds the player (42) and Bob (77) with open ID bob, which the block
        // request later carries.
        GameServer.Server.SetReply("CS_CMD_FAMILY_MEMBER_LIST_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_MEMBER_LIST_RES\"},\"stBody\":{\"stCSFamilyMemberListRes\":{\"astMember\":[" +
            "{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"bPosition\":1},{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"bPosition\":4,\"szOpenID\":\"bob\"}]}}}");
        // Entry is started on the manager rather than through a button, and settling afterwards
        // leaves no loading root, as the first test checks.
        MonoSingleton<FamilyMapManager>.GetInstance().CheckMemberInfoBeforeEnterMap();
        GameHost.Settle();
    }

    private static Transform Leader()
    {
        return LeaderCharacterManager.GetInstance().GetLeaderActorGO().transform;
    }

    [Fact]
    public void EnteringTheGuildMapShowsItsScreenAndStandsThePlayerWhereTheServerSays()
    {
        EnterMap();
        // The enter request pairs role 42 with guild 7 from the belong reply.
        Assert.Contains("\"ullRoleID\":42,\"ullFamilyID\":7", GameServer.Server.RequestsOf("CS_CMD_FAMILY_ENTER_SCENE_REQ")[0].Json);
        Assert.Equal("FamilyMapState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
        string screen = GameHost.Screen();
        Assert.Contains(Main + "danceBtn [tap]", screen);
        Assert.Contains(Main + "backButton [tap]", screen);
        Assert.Equal(new Vector3(1f, 0f, 2f), Leader().position);
        Assert.Null(GameObject.Find("UILoadingRoot"));
    }

    [Fact]
    public void TheJoystickWalksThePlayerAndReportsItsPosition()
    {
        EnterMap();
        Vector3 start = Leader().position;
        EasyJoystick stick = Engine.FindByPath(Main + "joyStick").GetComponent<EasyJoystick>();
        stick.Move(new Vector2(0f, 1f));
        // Reports sent before the walk are counted so only new ones are compared.
        int before = GameServer.Server.RequestsOf("CS_CMD_UPDATEPOS_REQ").Count;
        Engine.Run(1.5f);
        Assert.True(GameServer.Server.RequestsOf("CS_CMD_UPDATEPOS_REQ").Count > before, "no report while walking");
        int walking = GameServer.Server.RequestsOf("CS_CMD_UPDATEPOS_REQ").Count;
        stick.Release();
        GameHost.Settle();
        Vector3 end = Leader().position;
        // One and a half seconds of pushing up must carry the player more than one unit.
        Assert.True(Vector3.Distance(start, end) > 1f, "the player did not walk: " + end);
        // Releasing sends exactly one more report, at index walking, holding the stopped position
        // times 1000 rounded, for example x 2.3456 becoming 2346.
        Assert.Equal(walking + 1, GameServer.Server.RequestsOf("CS_CMD_UPDATEPOS_REQ").Count);
        string report = GameServer.Server.RequestsOf("CS_CMD_UPDATEPOS_REQ")[walking].Json;
        Assert.Contains("\"x\":" + Mathf.RoundToInt(end.x * 1000) + ",\"z\":" + Mathf.RoundToInt(end.z * 1000), report);
    }

    [Fact]
    public void DancingOutsideTheEventWarnsThenDancesAfterTheCountdownAndStops()
    {
        EnterMap();
        // The dance reply has an empty body.
        GameServer.Server.SetReply("CS_CMD_DANCE_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_DANCE_RES\"},\"stBody\":{}}");
        Assert.True(UIScreenReader.Tap(Main + "danceBtn"));
        // After one second the event tip is up but no dance request has gone; it goes only after
        // 2.5 more seconds, 3.5 in all.
        Engine.Run(1f);
        Assert.Contains(Main + "danceTipsLabel \"The dance event is not on now; you can still dance.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_DANCE_REQ"));
        Engine.Run(2.5f);
        GameHost.Settle();
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_DANCE_REQ"));
        Assert.Contains(Main + "danceLabel \"Stop dancing\"", GameHost.Screen());
        // While dancing the back button is hidden and the label offers stopping; tapping again
        // sends one stop request and brings the back button back.
        Assert.DoesNotContain(Main + "backButton", GameHost.Screen());

        GameHost.Tap(Main + "danceBtn");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_STOP_DANCE_REQ"));
        Assert.Contains(Main + "backButton [tap]", GameHost.Screen());
    }

    [Fact]
    public void AnotherPlayerPushedByTheServerAppearsAndWalksToThePushedPosition()
    {
        EnterMap();
        // Bob, in guild 7, is pushed at x 3000, z 4000, so he appears at (3, 0, 4).
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CS_CMD_ENTERVIEW_NTF\"},\"stBody\":{\"stCSEnterviewNtf\":{\"bPlayer_arrlen\":1,\"astPlayerList\":[" +
            "{\"stBaseRoleInfo\":{\"ullCurRoleID\":77,\"szRoleName\":\"Bob\",\"stBriefAttrInfo\":{\"astInfo\":[{\"ullPileID\":1,\"dwNum\":1,\"astInfo\":[{\"dwResID\":1001,\"dwLevel\":5}]}]}}," +
            "\"stExtAttrInfo\":{\"stExtData\":{\"stFamily\":{\"ullFamilyID\":7}}},\"stPos\":{\"x\":3000,\"z\":4000}}]}}}");
        GameHost.Settle();
        OtherPlayerMovement bob = Object.FindObjectOfType<OtherPlayerMovement>();
        Assert.NotNull(bob);
        Assert.Equal(new Vector3(3f, 0f, 4f), bob.transform.position);

        // Bob is moved to x 6000; after five seconds of run time he must be within 0.3 units of
        // (6, 0, 4).
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CS_CMD_UPDATEPOS_NTF\"},\"stBody\":{\"stCSUpdatePosNtf\":{\"ullRoleID\":77,\"stPos\":{\"x\":6000,\"z\":4000}}}}");
        GameHost.Settle();
        Engine.Run(5f);
        Assert.True(Vector3.Distance(bob.transform.position, new Vector3(6f, 0f, 4f)) < 0.3f, "Bob is at " + bob.transform.position);
    }

    [Fact]
    public void APlayerWhoLeavesBeforeTheirTurnToAppearIsNeverMade()
    {
        EnterMap();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CS_CMD_ENTERVIEW_NTF\"},\"stBody\":{\"stCSEnterviewNtf\":{\"bPlayer_arrlen\":2,\"astPlayerList\":[" +
            "{\"stBaseRoleInfo\":{\"ullCurRoleID\":77,\"szRoleName\":\"Bob\",\"stBriefAttrInfo\":{\"astInfo\":[{\"ullPileID\":1,\"dwNum\":1,\"astInfo\":[{\"dwResID\":1001,\"dwLevel\":5}]}]}}," +
            "\"stExtAttrInfo\":{\"stExtData\":{\"stFamily\":{\"ullFamilyID\":7}}},\"stPos\":{\"x\":3000,\"z\":4000}}," +
            "{\"stBaseRoleInfo\":{\"ullCurRoleID\":78,\"szRoleName\":\"Carol\",\"stBriefAttrInfo\":{\"astInfo\":[{\"ullPileID\":1,\"dwNum\":1,\"astInfo\":[{\"dwResID\":1001,\"dwLevel\":5}]}]}}," +
            "\"stExtAttrInfo\":{\"stExtData\":{\"stFamily\":{\"ullFamilyID\":7}}},\"stPos\":{\"x\":5000,\"z\":4000}}]}}}");
        // Carol (78) leaves in a push sent before any settling, so only Bob's mover, with _roleId
        // 77, is ever made.
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CS_CMD_LEAVEVIEW_NTF\"},\"stBody\":{\"stCSLeaveviewNtf\":{\"bPlayer_arrlen\":1,\"PlayerList\":[78]}}}");
        GameHost.Settle();
        Object[] players = Object.FindObjectsOfType(typeof(OtherPlayerMovement));
        Assert.Single(players);
        Assert.Equal(77UL, ((OtherPlayerMovement)players[0])._roleId);
    }

    [Fact]
    public void TappingTheNoticeNpcTalksThenShowsTheNoticeBox()
    {
        EnterMap();
        GameHost.Tap("/FamilyMapContent/noticeNPC");
        string screen = GameHost.Screen();
        // The NPC talk covers the map UI; tapping through it and confirming the notice box returns
        // to the map.
        Assert.Contains("/UIRoot/CommonNPCTalk/labelNPCName \"Herald\"", screen);
        Assert.Contains("/UIRoot/CommonNPCTalk/labelNPCTalk \"Want to read the guild notice?\"", screen);
        Assert.DoesNotContain(Main + "danceBtn", screen);

        GameHost.Tap("/UIRoot/CommonNPCTalk/clickBtn");
        GameHost.Tap("/UICommonManager/UINoticeBoxControl/UINoticeBox/confirmButton");
        Assert.Contains(Main + "danceBtn [tap]", GameHost.Screen());
    }

    /// <summary>For a role of another class than the warrior, whose model has the head point the map needs too.</summary>
    [Fact]
    public void TheBackButtonLeavesTheMapForTheHallsDungeonScreen()
    {
        EnterMap(0, GameHost.OneRole.Replace("1001", "1002"));
        GameHost.Tap(Main + "backButton");
        // Back lands in the hall state on the BattleHall view, and the map manager singleton no
        // longer exists.
        Assert.Equal("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
        Assert.Equal(UIHallManager.ViewType.BattleHall, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.False(MonoSingleton<FamilyMapManager>.HasInstance());
    }

    [Fact]
    public void TheWingButtonBelowTheWingRoleLevelOnlyTellsTheLevelNeeded()
    {
        EnterMap();
        // Wings info at level 1; the tap gives only the level tip and leaves the map usable.
        GameServer.Server.SetReply("CS_CMD_WINGS_BASE_INFO_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_WINGS_BASE_INFO_RES\"},\"stBody\":{\"stCSWingsBaseInfoRsp\":{\"nRetCode\":0,\"stInfo\":{\"wWingsLvl\":1}}}}");
        GameHost.Tap(Main + "FwingUpgradeBtn");
        string screen = GameHost.Screen();
        Assert.Contains("/UICommonManager/UIBubbleLoopTipsControl/tipsLabel \"Wings open at role level 20.\"", screen);
        Assert.Contains(Main + "danceBtn [tap]", screen);
    }

    [Fact]
    public void TheTopBarFetchesTheDiamondBalanceAndExplainsContribution()
    {
        EnterMap();
        // 250 comes from the diamond reply set in EnterMap.
        Assert.Contains(Main + "topBar/diamond/valueLabel \"250\"", GameHost.Screen());
        GameHost.Tap(Main + "topBar/familyContribute/addButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"Earn contribution by donating to the guild and finishing guild quests.\"", GameHost.Screen());
    }

    /// <summary>On the map, whose way in got the guild's member list holding Bob (77), the server shows Bob standing nearby.</summary>
    private static OtherPlayerMovement EnterMapWithBob()
    {
        EnterMap();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CS_CMD_ENTERVIEW_NTF\"},\"stBody\":{\"stCSEnterviewNtf\":{\"bPlayer_arrlen\":1,\"astPlayerList\":[" +
            "{\"stBaseRoleInfo\":{\"ullCurRoleID\":77,\"szRoleName\":\"Bob\",\"stBriefAttrInfo\":{\"astInfo\":[{\"ullPileID\":1,\"dwNum\":1,\"astInfo\":[{\"dwResID\":1001,\"dwLevel\":5}]}]}}," +
            "\"stExtAttrInfo\":{\"stExtData\":{\"stFamily\":{\"ullFamilyID\":7}}},\"stPos\":{\"x\":3000,\"z\":4000}}]}}}");
        GameHost.Settle();
        // Bob is the only pushed player, so the first mover found is his.
        return Object.FindObjectOfType<OtherPlayerMovement>();
    }

    [Fact]
    public void TappingAnotherMemberOpensTheirPanelAndBlockingThemAsksFirst()
    {
        OtherPlayerMovement bob = EnterMapWithBob();
        // Sends OnClick to Bob's object through SendMessage, then settles before reading his
        // panel.
        bob.SendMessage("OnClick");
        GameHost.Settle();
        Assert.Contains(Main + "clickShowPanel/nameLabel \"Bob\"", GameHost.Screen());
        GameHost.Tap(Main + "clickShowPanel/blackListBtn");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("IsBlockFriend") + "\"", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        // The block request goes only after the message box confirm, and carries Bob's open ID
        // from the member list.
        Assert.Contains("bob", GameServer.Server.RequestsOf("CSCMD_BLOCK_ADD_REQ")[0].Json);
    }

    [Fact]
    public void TheMapsMyGuildButtonOpensMyGuildWithoutItsEnterButton()
    {
        EnterMap();
        GameHost.Tap(Main + "myFamilyBtn");
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIMyFamilyTabControl/FamilyDetailCommonTabBar/grid/UICommonTabBarItem/label \"Overview\"", screen);
        // My guild opened from the map has no enter-map button and hides the map UI until its back
        // button is tapped.
        Assert.DoesNotContain("enterFamilyMapBtn", screen);
        Assert.DoesNotContain(Main + "danceBtn", screen);
        GameHost.Tap("/UIRoot/UIMyFamilyTabControl/FamilyDetailCommonTabBar/backButton");
        Assert.DoesNotContain("/UIRoot/UIMyFamilyTabControl", GameHost.Screen());
        Assert.Contains(Main + "danceBtn [tap]", GameHost.Screen());
    }

    [Fact]
    public void TheMapsGuildListShowsTheGuildsAndClosesBackToTheMap()
    {
        EnterMap();
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATED_LIST_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATED_LIST_RES\"},\"stBody\":{\"stCSFamilyCreatedListRes\":{\"astFamilyList\":[" +
            "{\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"dwLevel\":3},{\"ullFamilyGUID\":8,\"szFamilyName\":\"Elms\",\"dwLevel\":5}]}}}");
        GameHost.Tap(Main + "familyListBtn");
        string rows = "/UIRoot/UIFamilyListTabControl/mFamilyListControl/ListContainer/CreatedFamilyListItem";
        // The reply lists Oaks first, yet Elms (level 5) is on the first row and Oaks on the row
        // marked #2.
        Assert.Contains(rows + "/familyName \"Elms\"", GameHost.Screen());
        Assert.Contains(rows + "#2/familyName \"Oaks\"", GameHost.Screen());
        Assert.DoesNotContain(Main + "danceBtn", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIFamilyListTabControl/closeButton");
        Assert.DoesNotContain("/UIRoot/UIFamilyListTabControl", GameHost.Screen());
        Assert.Contains(Main + "danceBtn [tap]", GameHost.Screen());
    }

    [Fact]
    public void TheAwardButtonWithNoGuildQuestsSaysSo()
    {
        EnterMap();
        GameHost.Tap(Main + "awardBtn");
        // With no guild quests the award button shows only a tip.
        Assert.Contains("tipsLabel \"" + Localization.instance.Get("NEW_TASK_NO_TASK_FOR_SHOW") + "\"", GameHost.Screen());
        Assert.Contains(Main + "danceBtn [tap]", GameHost.Screen());
    }

    [Fact]
    public void TheTopBarsGoldButtonBuysGoldWithDiamondsOnlyWhilePurchasesAreLeft()
    {
        EnterMap();
        GameHost.Tap(Main + "topBar/money/addButton");
        // With zero purchases left, the EnterMap default, the gold button sends no consume
        // request.
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_DIAMOND_CONSUME_REQ"));

        // Entering again with two purchases left, the tap sends a consume request of type
        // CT_BUY_COINS, and the joystick is active again afterwards.
        EnterMap(2);
        GameServer.Server.SetReply("CSCMD_DIAMOND_CONSUME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DIAMOND_CONSUME_RES\"},\"stBody\":{\"stCSDiamondConsumeRes\":{\"iResult\":0,\"dwBuyCoinLeftTimes\":1}}}");
        GameHost.Tap(Main + "topBar/money/addButton");
        Assert.Contains("\"bType\":" + (int)PkgCS.DiamondConsumeType.CT_BUY_COINS, GameServer.Server.RequestsOf("CSCMD_DIAMOND_CONSUME_REQ")[0].Json);
        Assert.True(Engine.FindByPath(Main + "joyStick").activeSelf, "the joystick stays off after buying");
    }
}
