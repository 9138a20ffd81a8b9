/*
 * Drives the game end to end through GameHost taps and screen dumps against the scripted
 * GameServer. It covers the friend screen (ranking, hearts, removal, blocking, details, chat,
 * duels, search, recommendations, requests) and the task hub (daily tasks, chests, achievements,
 * monthly sign-in, quests). Each test reaches the hall through a helper and registers canned JSON
 * replies with SetReply before the tap that sends the matching request. It then checks the text of
 * GameHost.Screen, the JSON that RequestsOf recorded, or state read from manager singletons.
 * Registering a new reply for the same command changes what later requests get, which lets a test
 * change the server's answer partway through a flow.
 */
using Assets.Scripts.Common;
using Xunit;

/// <summary>Friends and the task hub, reached by the hall's friend and task buttons.</summary>
public class SocialTests
{
    /// <summary>
    /// Path prefix of the friend rows. Rows share the name UIFriendListItem: the first row has no
    /// suffix and the second is #2, which is how the tests tell Bob's row from Carol's.
    /// </summary>
    private const string FriendList = "/UIRoot/UIFriendListControl/friendList/";

    /// <summary>
    /// A single-page ranking (page 0 of 1) with Bob as role 7 and Carol as role 8, in that order.
    /// The tests rely on this order to find Bob in the first row and Carol in #2, and on the role
    /// IDs to check what each button sends. The total of 2 is what the count label shows as
    /// "Friends: 2/50".
    /// </summary>
    private const string TwoFriends = "{\"stHead\":{\"dwCmd\":\"CSCMD_GAME_FRIEND_RANK_RES\"},\"stBody\":{\"stCSGameFriendRankRes\":{\"wPage\":0,\"wPageNum\":1,\"dwTotalNum\":2,\"astFriend\":[" +
        "{\"szOpenID\":\"bob-open\",\"ullRoleID\":7,\"szRoleName\":\"Bob\",\"dwLevel\":20,\"dwFightValue\":900}," +
        "{\"szOpenID\":\"carol-open\",\"ullRoleID\":8,\"szRoleName\":\"Carol\",\"dwLevel\":15,\"dwFightValue\":700}]}}}";

    /// <summary>
    /// A zero total with no astFriend array at all, so the list is built from a reply whose friend
    /// array is absent rather than empty.
    /// </summary>
    private const string NoFriends = "{\"stHead\":{\"dwCmd\":\"CSCMD_GAME_FRIEND_RANK_RES\"},\"stBody\":{\"stCSGameFriendRankRes\":{\"wPage\":0,\"wPageNum\":1,\"dwTotalNum\":0}}}";

    /// <summary>From the start to the hall, then the friend button with that ranking page.</summary>
    private static void OpenFriends(string rankReply)
    {
        GameHost.EnterHall();
        // The ranking reply is registered before the friend button is tapped, so it is already
        // waiting when that tap sends the ranking request.
        GameServer.Server.SetReply("CSCMD_GAME_FRIEND_RANK_REQ", rankReply);
        GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
    }

    [Fact]
    public void TheFriendButtonShowsTheRankedFriendsWithTheirCount()
    {
        OpenFriends(TwoFriends);
        string screen = GameHost.Screen();
        Assert.Contains(FriendList + "UIFriendListItem/roleNameLbl \"Bob\"", screen);
        Assert.Contains(FriendList + "UIFriendListItem#2/roleNameLbl \"Carol\"", screen);
        Assert.Contains("/UIRoot/UIFriendListControl/friendNumLbl \"Friends: 2/50\"", screen);
        // Index 0 is the request sent by the friend button, and it must ask for the first page,
        // page 0.
        Assert.Contains("\"wPage\":0", GameServer.Server.RequestsOf("CSCMD_GAME_FRIEND_RANK_REQ")[0].Json);
    }

    [Fact]
    public void AHeartGoesToTheTappedFriend()
    {
        OpenFriends(TwoFriends);
        // The #2 row is Carol, so role 8 in the request shows the heart goes to the tapped row and
        // not to the first one.
        GameHost.Tap(FriendList + "UIFriendListItem#2/heartButton");
        string sent = GameServer.Server.RequestsOf("CSCMD_SEND_HEART_REQ")[0].Json;
        Assert.Contains("\"ullRoleID\":8", sent);
    }

    [Fact]
    public void DeleteModeWithNoFriendsShowsTheTipInstead()
    {
        OpenFriends(NoFriends);
        // With the list empty, the delete button shows a tip instead of putting the rows into
        // delete mode.
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        Assert.Contains("You have no friends to remove.", GameHost.Screen());
    }

    /// <summary>
    /// The ranking the server gives once Bob (role 7) is gone. Tests register it only after the
    /// confirm box is up, so the first opening still gets TwoFriends.
    /// </summary>
    private const string CarolOnly = "{\"stHead\":{\"dwCmd\":\"CSCMD_GAME_FRIEND_RANK_RES\"},\"stBody\":{\"stCSGameFriendRankRes\":{\"wPage\":0,\"wPageNum\":1,\"dwTotalNum\":1,\"astFriend\":[" +
        "{\"szOpenID\":\"carol-open\",\"ullRoleID\":8,\"szRoleName\":\"Carol\",\"dwLevel\":15,\"dwFightValue\":700}]}}}";

    [Fact]
    public void RemovingAFriendAsksFirstThenTellsTheServerAndShowsTheListAnew()
    {
        OpenFriends(TwoFriends);
        // iResult 0 is the success code the removal reply carries.
        GameServer.Server.SetReply("CSCMD_FRIEND_REMOVE_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_FRIEND_REMOVE_RES\"},\"stBody\":{\"stCSFriendRemoveRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        // The un-suffixed row is Bob, so the removal request must carry role 7.
        GameHost.Tap(FriendList + "UIFriendListItem/removeBtn");
        Assert.Contains("Remove this friend?", GameHost.Screen());
        // The ranking reply is swapped between the prompt and the confirm tap. As a result, the
        // second ranking request, sent after the removal, returns only Carol.
        GameServer.Server.SetReply("CSCMD_GAME_FRIEND_RANK_REQ", CarolOnly);
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"ullRoleID\":7", GameServer.Server.RequestsOf("CSCMD_FRIEND_REMOVE_REQ")[0].Json);
        // The game asks for the list again and shows what the server now holds.
        Assert.Equal(2, GameServer.Server.RequestsOf("CSCMD_GAME_FRIEND_RANK_REQ").Count);
        // Bob's name must be gone everywhere on screen, not just from one row, so the whole list
        // must have been rebuilt from the new reply.
        Assert.DoesNotContain("\"Bob\"", GameHost.Screen());
        Assert.Contains(FriendList + "UIFriendListItem/roleNameLbl \"Carol\"", GameHost.Screen());
    }

    [Fact]
    public void SendAllHeartsSendsOneToEveryFriendAndShowsTheirWaits()
    {
        OpenFriends(TwoFriends);
        // Both roles get a 3600-second wait. 3600 s is 1 hour, 0 minutes and 0 seconds, which each
        // row's disabled heart label shows as 01:00:00.
        GameServer.Server.SetReply("CSCMD_BATCH_SEND_HEART_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_BATCH_SEND_HEART_RES\"},\"stBody\":{\"stCSBatchSendHeartRes\":{\"iResult\":0," +
            "\"astResult\":[{\"ullRoleID\":7,\"dwSendTicketCDTime\":3600},{\"ullRoleID\":8,\"dwSendTicketCDTime\":3600}]}}}");
        GameHost.Tap("/UIRoot/UIFriendListControl/batchSendHeartBtn");
        // A single batch request must carry both role IDs, 7 and 8.
        string sent = GameServer.Server.RequestsOf("CSCMD_BATCH_SEND_HEART_REQ")[0].Json;
        Assert.Contains("\"ullRoleID\":7", sent);
        Assert.Contains("\"ullRoleID\":8", sent);
        Assert.Contains(FriendList + "UIFriendListItem/heartButton/disableLabel \"01:00:00\"", GameHost.Screen());
        Assert.Contains(FriendList + "UIFriendListItem#2/heartButton/disableLabel \"01:00:00\"", GameHost.Screen());
    }

    /// <summary>
    /// The detail panel lives under UICommonManager, not UIRoot like the friend list.
    /// </summary>
    private const string Detail = "/UICommonManager/UIHallRankFriendDetailPanel/";

    private static string Brief(ulong roleID, string name, uint level)
    {
        // Fight value is fixed at 900. The name is spliced in raw, so it must hold no quote or
        // backslash or the JSON breaks.
        return "{\"stHead\":{\"dwCmd\":\"CS_QUERY_ROLE_BRIEF_BY_ID_RES\"},\"stBody\":{\"stCSQueryRoleBriefByIDRes\":{\"iResult\":0," +
            "\"ullRoleID\":" + roleID + ",\"szRoleName\":\"" + name + "\",\"dwLevel\":" + level + ",\"dwFightValue\":900}}}";
    }

    [Fact]
    public void AFriendsDetailsShowTheRowThenTheServersFreshBrief()
    {
        OpenFriends(TwoFriends);
        // The brief says level 21 while the list row said 20. Seeing 21 on the panel therefore
        // proves the server's brief replaced the row's data.
        GameServer.Server.SetReply("CS_QUERY_ROLE_BRIEF_BY_ID_REQ", Brief(7, "Bob", 21));
        GameHost.Tap(FriendList + "UIFriendListItem/showDetailBtn");
        Assert.Contains("\"ullRoleID\":7", GameServer.Server.RequestsOf("CS_QUERY_ROLE_BRIEF_BY_ID_REQ")[0].Json);
        Assert.Contains(Detail + "gameNameLbl \"Bob\"", GameHost.Screen());
        Assert.Contains(Detail + "levelLbl \"21\"", GameHost.Screen());
    }

    [Fact]
    public void ABriefAboutAnotherRoleLeavesTheDetailsAsTheyAre()
    {
        OpenFriends(TwoFriends);
        // The brief is about role 99 while the panel shows role 7. The panel keeps Bob and 7, so a
        // brief only applies when its role ID matches the shown friend.
        GameServer.Server.SetReply("CS_QUERY_ROLE_BRIEF_BY_ID_REQ", Brief(99, "Dave", 30));
        GameHost.Tap(FriendList + "UIFriendListItem/showDetailBtn");
        Assert.Contains(Detail + "gameNameLbl \"Bob\"", GameHost.Screen());
        Assert.Contains(Detail + "roleIdLbl \"7\"", GameHost.Screen());
    }

    [Fact]
    public void ChatOpensAConversationWithTheFriendOverTheHall()
    {
        OpenFriends(TwoFriends);
        // The #2 row is Carol, so the chat title must read Carol and the chat tab's roleId must be
        // 8.
        GameHost.Tap(FriendList + "UIFriendListItem#2/chatBtn");
        string screen = GameHost.Screen();
        Assert.Contains("/UICommonManager/UIChatRoomControl/titleLabel \"Carol\"", screen);
        // The friend list must be gone from the screen, so the chat replaces it rather than
        // opening on top of it.
        Assert.DoesNotContain("/UIRoot/UIFriendListControl", screen);
        Assert.Equal(8ul, MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.currentTab.roleId);
    }

    [Fact]
    public void ADuelIsAskedForAndFoughtInTheDungeonTheServerNames()
    {
        OpenFriends(TwoFriends);
        // The duel reply names dungeon 9001. The game must take that ID as its dungeon and leave
        // HallState on the root state machine.
        GameServer.Server.SetReply("CSCMD_ARENA_QIECUO_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_ARENA_QIECUO_RES\"},\"stBody\":{\"stCSArenaQieCuoRes\":{\"iResult\":0,\"wDungeonID\":9001}}}");
        GameHost.Tap(FriendList + "UIFriendListItem/qiecuoBtn");
        Assert.Contains("\"ullRoleID\":7", GameServer.Server.RequestsOf("CSCMD_ARENA_QIECUO_REQ")[0].Json);
        Assert.Equal(9001, MonoSingleton<DungeonMgr>.GetInstance().enterDungeonID);
        Assert.NotEqual("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void BackClosesTheFriendScreenWithItsTab()
    {
        OpenFriends(TwoFriends);
        // Back is on the manager control, and it must close both the manager and the list tab
        // inside it.
        GameHost.Tap("/UIRoot/UIFriendMgrControl/backButton");
        string screen = GameHost.Screen();
        Assert.DoesNotContain("/UIRoot/UIFriendMgrControl", screen);
        Assert.DoesNotContain("/UIRoot/UIFriendListControl", screen);
        // "[tap]" marks a tappable element, so the hall's friend button must be usable again.
        Assert.Contains("/UIRoot/UIHallMainControl/friendButton [tap]", screen);
    }

    [Theory]
    [InlineData("")]
    [InlineData("12a")]
    public void FindingAFriendByABadIdShowsTheError(string id)
    {
        OpenFriends(TwoFriends);
        // Tab entries are zero-based: list[1] opens the add-friend tab, list[2] the requests and
        // list[3] the block list.
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[1]");
        GameHost.Tap("/UIRoot/UIAddFriendControl/findFriendBtn");
        // Type reports whether it could fill the field. Asserting it means a missing input fails
        // here instead of at a later check.
        Assert.True(UIScreenReader.Type("/UIRoot/UIAddFriendControl/FindFriendPanel(Clone)/Input", id));
        GameHost.Tap("/UIRoot/UIAddFriendControl/FindFriendPanel(Clone)/ConfirmButton");
        Assert.Contains("Enter a role ID (digits only).", GameHost.Screen());
        // No brief query may go out for an ID that failed the check.
        Assert.Empty(GameServer.Server.RequestsOf("CS_QUERY_ROLE_BRIEF_BY_ID_REQ"));
    }

    /// <summary>
    /// "(Clone)" is the suffix Unity gives to instantiated objects, so the find panel is created at
    /// run time under the add-friend control.
    /// </summary>
    private const string FindPanel = "/UIRoot/UIAddFriendControl/FindFriendPanel(Clone)/";

    /// <summary>Opens the find panel on the add-friend tab and looks up the id with that reply.</summary>
    private static void Find(string id, string reply)
    {
        OpenFriends(TwoFriends);
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[1]");
        GameHost.Tap("/UIRoot/UIAddFriendControl/findFriendBtn");
        // The reply is registered after the panel opens and before the confirm tap that sends the
        // query.
        GameServer.Server.SetReply("CS_QUERY_ROLE_BRIEF_BY_ID_REQ", reply);
        Assert.True(UIScreenReader.Type(FindPanel + "Input", id));
        GameHost.Tap(FindPanel + "ConfirmButton");
    }

    [Fact]
    public void FindingAPlayerShowsThemAndAddsThemAsAFriend()
    {
        Find("99", "{\"stHead\":{\"dwCmd\":\"CS_QUERY_ROLE_BRIEF_BY_ID_RES\"},\"stBody\":{\"stCSQueryRoleBriefByIDRes\":{\"iResult\":0," +
            "\"szOpenid\":\"dave-open\",\"ullRoleID\":99,\"szRoleName\":\"Dave\",\"dwLevel\":30,\"dwFightValue\":5000}}}");
        // Typing "99" must become role ID 99 in the query.
        Assert.Contains("\"ullRoleID\":99", GameServer.Server.RequestsOf("CS_QUERY_ROLE_BRIEF_BY_ID_REQ")[0].Json);
        Assert.Contains("\"Dave\"", GameHost.Screen());
        GameHost.Tap(FindPanel + "ResultItem/addBtn");
        // The add request uses the role from the brief, 99.
        Assert.Contains("\"ullRoleID\":99", GameServer.Server.RequestsOf("CSCMD_FRIEND_ADD_REQ")[0].Json);
    }

    [Fact]
    public void FindingNobodyShowsTheError()
    {
        // iResult 1 is the not-found case. It must show the error and no result row.
        Find("99", "{\"stHead\":{\"dwCmd\":\"CS_QUERY_ROLE_BRIEF_BY_ID_RES\"},\"stBody\":{\"stCSQueryRoleBriefByIDRes\":{\"iResult\":1}}}");
        Assert.Contains("No player has that role ID.", GameHost.Screen());
        Assert.DoesNotContain(FindPanel + "ResultItem", GameHost.Screen());
    }

    private static string Players(string res, string field)
    {
        // The array name depends on the field: stCSBlockListRes gives astBlockList,
        // stCSFriendInviteListRes gives astInvite, and anything else gives astFriend. For example,
        // Players("CSCMD_FRIEND_RECOMMEND_RES", "stCSFriendRecommendRes") yields astFriend holding
        // Erin as role 11.
        return "{\"stHead\":{\"dwCmd\":\"" + res + "\"},\"stBody\":{\"" + field + "\":{\"iResult\":0,\"" + (field == "stCSBlockListRes" ? "astBlockList" : field == "stCSFriendInviteListRes" ? "astInvite" : "astFriend") + "\":[" +
            "{\"szOpenID\":\"erin-open\",\"ullRoleID\":11,\"szRoleName\":\"Erin\",\"dwLevel\":9,\"dwFightValue\":300}]}}}";
    }

    [Fact]
    public void ARecommendedPlayerCanBeAsked()
    {
        GameHost.EnterHall();
        GameServer.Server.SetReply("CSCMD_GAME_FRIEND_RANK_REQ", TwoFriends);
        // Both replies are registered before any tap, so the recommendation reply is waiting
        // whenever that request goes out.
        GameServer.Server.SetReply("CSCMD_FRIEND_RECOMMEND_REQ", Players("CSCMD_FRIEND_RECOMMEND_RES", "stCSFriendRecommendRes"));
        GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[1]");
        Assert.Contains("\"Erin\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIAddFriendControl/friendList/UISearchFriendItem/addBtn");
        Assert.Contains("\"ullRoleID\":11", GameServer.Server.RequestsOf("CSCMD_FRIEND_ADD_REQ")[0].Json);
        // The same recommendation reply is still registered, so a refresh shows Erin again.
        GameHost.Tap("/UIRoot/UIFriendMgrControl/refreshBtn");
        Assert.Contains("\"Erin\"", GameHost.Screen());
    }

    /// <summary>The friend screen's requests tab with one request, from Erin.</summary>
    private static void OpenRequests()
    {
        OpenFriends(TwoFriends);
        GameServer.Server.SetReply("CSCMD_FRIEND_INVITE_LIST_REQ", Players("CSCMD_FRIEND_INVITE_LIST_RES", "stCSFriendInviteListRes"));
        // The invite answer is registered here in advance, for both the accept and refuse paths.
        GameServer.Server.SetReply("CSCMD_FRIEND_REPLY_INVITE_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_FRIEND_REPLY_INVITE_RES\"},\"stBody\":{\"stCSFriendReplyInviteRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[2]");
        Assert.Contains("\"Erin\"", GameHost.Screen());
    }

    [Fact]
    public void AcceptingARequestAnswersYes()
    {
        OpenRequests();
        // Accepting sends the answer at once, with no confirm box.
        GameHost.Tap("/UIRoot/UIFriendInviteControl/inviteList/UIFriendInviteItem/agreeBtn");
        string sent = GameServer.Server.RequestsOf("CSCMD_FRIEND_REPLY_INVITE_REQ")[0].Json;
        Assert.Contains("\"ullRoleID\":11", sent);
        Assert.Contains("\"bAgree\":1", sent);
        Assert.DoesNotContain("\"Erin\"", GameHost.Screen());
        // Once a request is accepted, the new-friend tip counts 1.
        Assert.Contains("/UIRoot/UIFriendMgrControl/newFriendMsgTip/count \"1\"", GameHost.Screen());
    }

    [Fact]
    public void RefusingARequestAsksFirstThenAnswersNo()
    {
        OpenRequests();
        // Unlike accepting, refusing first opens a confirm box.
        GameHost.Tap("/UIRoot/UIFriendInviteControl/inviteList/UIFriendInviteItem/refuseBtn");
        Assert.Contains("Refuse this friend request?", GameHost.Screen());
        // Nothing is sent while the box is still open.
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_FRIEND_REPLY_INVITE_REQ"));
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"bAgree\":0", GameServer.Server.RequestsOf("CSCMD_FRIEND_REPLY_INVITE_REQ")[0].Json);
        Assert.DoesNotContain("\"Erin\"", GameHost.Screen());
        // A refusal adds no friend, so the new-friend tip must not appear.
        Assert.DoesNotContain("newFriendMsgTip", GameHost.Screen());
    }

    [Fact]
    public void TheRefuseAllSwitchFlipsAtOnceEachWay()
    {
        OpenRequests();
        // Requests are recorded in order sent: the first tap sends bIsRefuse 1, and the second
        // tap, as index 1, sends 0.
        GameHost.Tap("/UIRoot/UIFriendMgrControl/refuseInvite");
        Assert.Contains("Friend requests are now refused.", GameHost.Screen());
        Assert.Contains("\"bIsRefuse\":1", GameServer.Server.RequestsOf("CSCMD_FRIEND_SETISREFUSE_REQ")[0].Json);
        GameHost.Tap("/UIRoot/UIFriendMgrControl/refuseInvite");
        // After the second tap the label reads "Accept requests" again, so the switch has flipped
        // back.
        Assert.Contains("refuseInviteLabelY \"Accept requests\"", GameHost.Screen());
        Assert.Contains("\"bIsRefuse\":0", GameServer.Server.RequestsOf("CSCMD_FRIEND_SETISREFUSE_REQ")[1].Json);
    }

    [Fact]
    public void BlockingAFriendAsksFirstThenTellsTheServer()
    {
        OpenFriends(TwoFriends);
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        // The #2 row is Carol, so the block request must carry role 8.
        GameHost.Tap(FriendList + "UIFriendListItem#2/blockBtn");
        Assert.Contains("Block this friend?", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"ullRoleID\":8", GameServer.Server.RequestsOf("CSCMD_BLOCK_ADD_REQ")[0].Json);
    }

    [Fact]
    public void ABlockedFriendLeavesTheListTheServerSendsAnew()
    {
        OpenFriends(TwoFriends);
        // The block reply echoes Bob, role 7, the player just blocked.
        GameServer.Server.SetReply("CSCMD_BLOCK_ADD_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_BLOCK_ADD_RES\"},\"stBody\":{\"stCSBlockAddRes\":{\"iResult\":0," +
            "\"stBlock\":{\"szOpenID\":\"bob-open\",\"ullRoleID\":7,\"szRoleName\":\"Bob\"}}}}");
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        GameHost.Tap(FriendList + "UIFriendListItem/blockBtn");
        GameServer.Server.SetReply("CSCMD_GAME_FRIEND_RANK_REQ", CarolOnly);
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        // The second ranking request comes after the block is confirmed and gets CarolOnly.
        Assert.Equal(2, GameServer.Server.RequestsOf("CSCMD_GAME_FRIEND_RANK_REQ").Count);
        Assert.DoesNotContain("\"Bob\"", GameHost.Screen());
    }

    [Fact]
    public void TheBlockListShowsTheBlockedAndUnblocksAfterAsking()
    {
        OpenFriends(TwoFriends);
        GameServer.Server.SetReply("CSCMD_BLOCK_LIST_REQ", Players("CSCMD_BLOCK_LIST_RES", "stCSBlockListRes"));
        // list[3] is the block-list tab, filled from its own request.
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[3]");
        Assert.Contains("\"Erin\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIBlockListControl/blockList/UIBlockListItem/removeBtn");
        Assert.Contains("Remove this player from your block list?", GameHost.Screen());
        // The unblock reply is registered only after the prompt is up and before the confirm tap.
        GameServer.Server.SetReply("CSCMD_BLOCK_REMOVE_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_BLOCK_REMOVE_RES\"},\"stBody\":{\"stCSBlockRemoveRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"ullRoleID\":11", GameServer.Server.RequestsOf("CSCMD_BLOCK_REMOVE_REQ")[0].Json);
        Assert.DoesNotContain("\"Erin\"", GameHost.Screen());
        // With Erin gone the block count reads 0 of its limit of 50.
        Assert.Contains("/UIRoot/UIBlockListControl/blockNumLbl \"0/50\"", GameHost.Screen());
    }

    /// <summary>From the start to the hall, then the task button.</summary>
    private static void OpenTaskHub()
    {
        GameHost.EnterHall();
        // The task hub opens on the sign-in tab: the sign-in tests use its controls without
        // tapping a tab.
        GameHost.Tap("/UIRoot/UIHallMainControl/taskButton");
    }

    /// <summary>
    /// Path prefix of the daily-task tab's controls.
    /// </summary>
    private const string Daily = "/UIRoot/UIDailyTaskControl/";

    /// <summary>The task hub's daily tab after the server told today's state: the points and the chests claimed.</summary>
    private static void OpenDailyTasks(uint points, string claimed)
    {
        OpenTaskHub();
        // The server pushes this message without a request. The claimed text is spliced into
        // awAwardID, so "" gives an empty array and "1" marks chest 1 as claimed. Task 1 has
        // progress 1.
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_DAILY_TASK_INFO_RES\"},\"stBody\":{\"stCSDailyTaskInfoRes\":{\"iResult\":0,\"dwLiveness\":" + points +
            ",\"ullNextFreshTime\":2000000000,\"astTask\":[{\"dwTaskID\":1,\"dwProgress\":1}],\"awAwardID\":[" + claimed + "]}}}");
        // Settle runs before the tab is tapped, so the pushed state is in place when the tab is
        // read.
        GameHost.Settle();
        // list[0] is the daily tab.
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[0]");
    }

    [Fact]
    public void TheDailyTabShowsTheTasksAndGoesToWhereOneIsDone()
    {
        OpenDailyTasks(10, "");
        string screen = GameHost.Screen();
        Assert.Contains("Clear 3 dungeons", screen);
        Assert.Contains("Activity points today: 10", screen);
        // The first task's enter button must switch the hall view to BattleHall.
        GameHost.Tap(Daily + "taskList/UIDailyTaskItem/enterBtn");
        Assert.Equal(UIHallManager.ViewType.BattleHall, Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().currentViewType);
    }

    [Fact]
    public void AReachedChestIsClaimed()
    {
        // 20 points reaches the first chest. The claim goes out only after the confirm button in
        // the award panel.
        OpenDailyTasks(20, "");
        GameServer.Server.SetReply("CSCMD_GET_LIVENESS_AWARD_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_GET_LIVENESS_AWARD_RES\"},\"stBody\":{\"stCSGetLivenessAwardRes\":{\"iResult\":0,\"wLivenessAwardID\":1}}}");
        GameHost.Tap(Daily + "awardList/UIDailyTaskAwardItem");
        GameHost.Tap(Daily + "awardPanel/confirmButton");
        Assert.Contains("\"wLivenessAwardID\":1", GameServer.Server.RequestsOf("CSCMD_GET_LIVENESS_AWARD_REQ")[0].Json);
        Assert.True(Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().awardShowControl.gameObject.activeInHierarchy);
        // Once the claim succeeds, the manager must record award 1 and the award display must be
        // shown.
        Assert.True(Assets.Scripts.Common.MonoSingleton<DailyTaskManager>.GetInstance().HasAward(1));
    }

    [Theory]
    [InlineData("1", "UIDailyTaskAwardItem", "This chest has been claimed already.")]
    [InlineData("", "UIDailyTaskAwardItem#2", "Reach 40 activity points to open this chest.")]
    public void AChestClaimedOrOutOfReachOnlySaysSo(string claimed, string chest, string tip)
    {
        OpenDailyTasks(20, claimed);
        GameHost.Tap(Daily + "awardList/" + chest);
        Assert.Contains(tip, GameHost.Screen());
        // In both cases the award panel stays closed: only a tip is shown and nothing is claimed.
        Assert.False((Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl as UIDailyTaskControl).awardPanel.gameObject.activeSelf);
    }

    /// <summary>The task hub's achievement tab, with the first achievement reached and its award waiting.</summary>
    private static void OpenAchievements()
    {
        OpenTaskHub();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_ACHIEVEMENT_INFO_RES\"},\"stBody\":{\"stCSAchievementInfoRes\":{\"iResult\":0," +
            "\"astAchievement\":[{\"wAchievementID\":1,\"bState\":1,\"dwProgress\":10}]}}}");
        GameHost.Settle();
        // list[2] is the achievement tab.
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[2]");
        Assert.Contains("Reach level 10", GameHost.Screen());
    }

    [Fact]
    public void AReachedAchievementIsClaimed()
    {
        OpenAchievements();
        // This command uses the CMD_CS_ prefix, not CSCMD_. The reply key must match that spelling
        // exactly.
        GameServer.Server.SetReply("CMD_CS_GET_ACHIEVEMENT_AWARD_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_CS_GET_ACHIEVEMENT_AWARD_RES\"},\"stBody\":{\"stCSGetAchievementAwardRes\":{\"iResult\":0,\"wAchievementID\":1}}}");
        GameHost.Tap("/UIRoot/UIHallAchievementControl/achievementList/UIHallAchievementInfoItem/completeState/awardButton");
        Assert.Contains("\"wAchievementID\":1", GameServer.Server.RequestsOf("CMD_CS_GET_ACHIEVEMENT_AWARD_REQ")[0].Json);
        Assert.True(Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().awardShowControl.gameObject.activeInHierarchy);
        // A successful claim moves achievement 1 to Completed in the manager.
        Assert.Equal(BaseTaskItem.State.Completed, Assets.Scripts.Common.MonoSingleton<AchievementManager>.GetInstance().GetBaseTaskItem(1).state);
    }

    [Fact]
    public void AnAchievementNotReachedHasNoClaimButton()
    {
        OpenTaskHub();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_ACHIEVEMENT_INFO_RES\"},\"stBody\":{\"stCSAchievementInfoRes\":{\"iResult\":0," +
            "\"astAchievement\":[{\"wAchievementID\":1,\"bState\":0,\"dwProgress\":4}]}}}");
        GameHost.Settle();
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[2]");
        string screen = GameHost.Screen();
        Assert.Contains("UIHallAchievementInfoItem/progressLabel \"4/10\"", screen);
        Assert.DoesNotContain("UIHallAchievementInfoItem/completeState/awardButton", screen);
    }

    [Fact]
    public void AnAchievementTheServerRefusesSaysItFailed()
    {
        OpenAchievements();
        // A non-zero iResult is a refusal, and it must show the failure message.
        GameServer.Server.SetReply("CMD_CS_GET_ACHIEVEMENT_AWARD_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_CS_GET_ACHIEVEMENT_AWARD_RES\"},\"stBody\":{\"stCSGetAchievementAwardRes\":{\"iResult\":1,\"wAchievementID\":1}}}");
        GameHost.Tap("/UIRoot/UIHallAchievementControl/achievementList/UIHallAchievementInfoItem/completeState/awardButton");
        Assert.Contains("The award could not be claimed.", GameHost.Screen());
    }

    [Fact]
    public void TheSignInTabShowsTheMonthAndClosesWithTheHub()
    {
        OpenTaskHub();
        // list[1] is the sign-in tab.
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[1]");
        Assert.Contains("/UIRoot/UIMonthSignInControl/mEvtDescBtn \"Rules\" [tap]", GameHost.Screen());
        // Closing the hub also removes the sign-in control.
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/closeButton");
        Assert.DoesNotContain("/UIRoot/UIMonthSignInControl/", GameHost.Screen());
    }

    [Fact]
    public void TheSignInRulesOpenFromTheirButtonAndCloseFromTheModal()
    {
        OpenTaskHub();
        // The rule text is hidden until the rules button is tapped.
        Assert.DoesNotContain("mLabelRule1", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIMonthSignInControl/mEvtDescBtn");
        Assert.Contains("/UIRoot/UIMonthSignInControl/mDescPanel/mLabelRule1 \"One award a day.\"", GameHost.Screen());
        // Tapping the panel's modal background closes the rules.
        GameHost.Tap("/UIRoot/UIMonthSignInControl/mDescPanel/mEvtDescModal");
        Assert.DoesNotContain("mLabelRule1", GameHost.Screen());
    }

    [Theory]
    [InlineData("DailySignInAwardItem", 1)]
    [InlineData("DailySignInAwardItem#2", 0)]
    public void OnlyTheFlaggedDaySignsIn(string day, int sent)
    {
        GameHost.EnterHall();
        // bCanSign 1 with a count of 0 means today can be signed. The replies are registered
        // before the task button, so the info reply is waiting from the first request.
        GameServer.Server.SetReply("CSCMD_DAILY_SIGN_IN_INFO_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DAILY_SIGN_IN_INFO_RES\"},\"stBody\":{\"stCSDailySignInInfoRes\":{\"iResult\":0,\"dwSignInID\":1,\"dwSignCount\":0,\"bCanSign\":1}}}");
        GameServer.Server.SetReply("CSCMD_DAILY_SIGN_IN_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DAILY_SIGN_IN_RES\"},\"stBody\":{\"stCSDailySignInRes\":{\"iResult\":0,\"dwSignInID\":1,\"dwSignCount\":1,\"bCanSign\":0}}}");
        GameHost.Tap("/UIRoot/UIHallMainControl/taskButton");
        GameHost.Tap("/UIRoot/UIMonthSignInControl/mAwardList/" + day);
        Assert.Equal(sent, GameServer.Server.RequestsOf("CSCMD_DAILY_SIGN_IN_REQ").Count);
        // Only the first day item signs in. The manager's count follows the reply: 1 after a
        // sign-in, 0 when the second day is tapped and nothing is sent.
        Assert.Equal((uint)sent, DailySignInMgr.GetInst(1).SignCount);
    }

    [Fact]
    public void TheQuestTabWithNothingToShowSaysSo()
    {
        OpenTaskHub();
        // list[3] is the quest tab. With no quests it shows the empty message.
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[3]");
        Assert.Contains("There are no quests to show.", GameHost.Screen());
    }
}
