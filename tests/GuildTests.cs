/*
 * Drives the guild screens end to end through GameHost taps and screen dumps, with
 * GameServer.Server acting as a scripted server. Each test queues canned JSON replies with
 * SetReply, keyed by request command, before tapping the control that sends that request. It then
 * checks the rendered screen text and the JSON of the requests recorded by RequestsOf. Helpers
 * reach a starting point: OpenGuildList for the founded guilds list, OpenNameStep for the creation
 * wizard, and EnterHallAsLeader or OpenMyGuild for a logged-in member's own guild. Screen lines
 * are matched as a control path followed by the quoted label text, with "#2" marking the second
 * row of a repeated item.
 */
using Assets.Scripts.Common;
using Xunit;

public class GuildTests
{
    /// <summary>
    /// Prefix of the tip bubble's label; each tip check appends the quoted text to it.
    /// </summary>
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";
    private const string List = "/UIRoot/UIFamilyListTabControl/";
    /// <summary>
    /// The first row's path carries no suffix; the second row adds "#2".
    /// </summary>
    private const string Rows = List + "mFamilyListControl/ListContainer/CreatedFamilyListItem";
    private const string Create = "/UIRoot/UIFamilyCreateControl/";

    /// <summary>
    /// Two founded guilds: Oaks at level 3 with fight point 12345 and 5 of 20 members, and Elms at
    /// level 5 with fight point 500.
    /// </summary>
    private const string Created = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATED_LIST_RES\"},\"stBody\":{\"stCSFamilyCreatedListRes\":{\"astFamilyList\":[" +
        "{\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"dwLevel\":3,\"dwFightPoint\":12345,\"szOwnerRoleName\":\"Bob\",\"dwCurMemberNum\":5,\"dwMaxMemberNum\":20}," +
        "{\"ullFamilyGUID\":8,\"szFamilyName\":\"Elms\",\"dwLevel\":5,\"dwFightPoint\":500,\"szOwnerRoleName\":\"Carol\",\"dwCurMemberNum\":9,\"dwMaxMemberNum\":30}]}}}";

    /// <summary>
    /// Two guilds being founded: Pines with 2 of 5 signatures and Firs with 4 of 5.
    /// </summary>
    private const string Creating = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATING_LIST_RES\"},\"stBody\":{\"stCSFamilyCreatingListRes\":{\"astFamilyList\":[" +
        "{\"ullFamilyGUID\":11,\"szFamilyName\":\"Pines\",\"ullOwnerRoleID\":5,\"szOwnerRoleName\":\"Dave\",\"dwSignCount\":2,\"dwNeedSignCount\":5}," +
        "{\"ullFamilyGUID\":12,\"szFamilyName\":\"Firs\",\"ullOwnerRoleID\":6,\"szOwnerRoleName\":\"Erin\",\"dwSignCount\":4,\"dwNeedSignCount\":5}]}}}";

    /// <summary>From the hall's guild button to the founded guilds list (the server's list reply may be given).</summary>
    private static void OpenGuildList(string created = Created)
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        // The reply is queued before the tap that sends the list request, so the request finds it
        // waiting; the tests below keep the same order for every SetReply.
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATED_LIST_REQ", created);
        GameHost.Tap("/UIRoot/UIFamilyControl/familyList");
    }

    /// <summary>A role of level 30 with gold and diamonds enough to found a guild, at the wizard's name step.</summary>
    private static void OpenNameStep()
    {
        GameHost.EnterHall();
        // Level, gold and diamonds are written straight onto the leader singleton after entering
        // the hall, so the wizard's checks see these values rather than those from login.
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        leader.LeaderCharacter.Level = 30;
        leader.mMoney = 200000;
        leader.mDiamond = 500;
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/createFamily");
        // Passes the description panel and the cost panel to reach the name panel.
        GameHost.Tap(Create + "mFamilyCreateDesPanel/createBtn");
        GameHost.Tap(Create + "mFamilyCreateCostPanel/NextBtn");
    }

    [Fact]
    public void TheGuildListShowsFoundedGuildsByLevelAndSortsByName()
    {
        OpenGuildList();
        string screen = GameHost.Screen();
        // In the first order Elms (level 5) comes before Oaks (level 3).
        Assert.Contains(Rows + "/familyName \"Elms\"", screen);
        Assert.Contains(Rows + "#2/familyName \"Oaks\"", screen);
        Assert.Contains(Rows + "#2/fightPoint \"1234\"", screen);
        Assert.Contains(Rows + "#2/memberCountAndMax \"5/20\"", screen);
        // Sorting by name keeps Elms first, since E sorts before O.
        GameHost.Tap(List + "nameBtn");
        Assert.Contains(Rows + "/familyName \"Elms\"", GameHost.Screen());
        GameHost.Tap(List + "levelBtn");
        // After the fight point button, Oaks (12345) leads Elms (500).
        GameHost.Tap(List + "fightPointBtn");
        Assert.Contains(Rows + "/familyName \"Oaks\"", GameHost.Screen());
    }

    [Fact]
    public void TheBeingFoundedTabListsTheGuildsBeingFounded()
    {
        OpenGuildList();
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATING_LIST_REQ", Creating);
        GameHost.Tap(List + "tabBar/list[1]");
        string screen = GameHost.Screen();
        Assert.Contains("CreatingFamilyListItem/familyName \"Pines\"", screen);
        Assert.Contains("CreatingFamilyListItem#2/familyName \"Firs\"", screen);
    }

    [Fact]
    public void ApplyingToAGuildSendsItsId()
    {
        OpenGuildList();
        GameHost.Tap(Rows + "#2/ApplyButton");
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("CS_CMD_FAMILY_JOIN_REQ")[0].Json);
    }

    [Fact]
    public void ARowThatShowedAnInvitingGuildAppliesOnceItShowsAnotherGuild()
    {
        // Only the Elms entry gets bApplyState 4; the guild status and member state are then set
        // directly on FamilyManager before the list is re-sorted.
        OpenGuildList(Created.Replace("\"szFamilyName\":\"Elms\"", "\"szFamilyName\":\"Elms\",\"bApplyState\":4"));
        FamilyManager family = Singleton<FamilyManager>.GetInstance();
        family.status = PkgCS.FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED;
        family.belongInfo.memberState = (byte)PkgCS.family_member_state.FAMILY_MEMBER_STATE_MEMBER;
        GameHost.Tap(List + "levelBtn");
        GameHost.Tap(List + "fightPointBtn");
        // Re-sorting by fight point puts Oaks into the first row, which Elms held before, so that
        // row's apply button must now send Oaks's id 7.
        Assert.Contains(Rows + "/familyName \"Oaks\"", GameHost.Screen());
        GameHost.Tap(Rows + "/ApplyButton");
        Assert.Contains("\"ullFamilyGUID\":7", GameServer.Server.RequestsOf("CS_CMD_FAMILY_JOIN_REQ")[0].Json);
    }

    [Fact]
    public void CreatingAGuildBelowTheSignLevelShowsTheLevelTip()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/createFamily");
        // The expected tip is built from the localization entry with 20 as its argument, so the
        // check follows the table's wording.
        Assert.Contains(Tip + "\"" + Localization.instance.Get("CREATE_FAMILY_NEED_LEVEL", 20) + "\"", GameHost.Screen());
        // After the level check refuses, no part of the creation wizard is open.
        Assert.DoesNotContain(Create, GameHost.Screen());
    }

    [Fact]
    public void CreatingAGuildWithABlankNameShowsTheNameError()
    {
        OpenNameStep();
        // Type reports whether it could type into the field; asserting the result stops the test
        // at an absent field.
        Assert.True(UIScreenReader.Type(Create + "mFamilyCreateNamePanel/familyName", "   "));
        GameHost.Tap(Create + "mFamilyCreateNamePanel/createBtn");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("UIChooseRoleControlNameError3") + "\"", GameHost.Screen());
        // A blank name is refused before the wizard asks the server for the friend list.
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_FRIEND_LIST_REQ"));
    }

    [Fact]
    public void CreatingAGuildSendsTheTrimmedNameOnce()
    {
        OpenNameStep();
        Assert.True(UIScreenReader.Type(Create + "mFamilyCreateNamePanel/familyName", " Willows "));
        GameHost.Tap(Create + "mFamilyCreateNamePanel/createBtn");
        // The create reply is queued after the name step and before the friend panel's confirm
        // button, which sends the create request.
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATE_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATE_RES\"},\"stBody\":{\"stCSFamilyCreateRes\":{\"ullFamilyGUID\":9}}}");
        // Confirm is tapped twice, once through GameHost and once through UIScreenReader;
        // Assert.Single below requires the second tap to send nothing.
        GameHost.Tap(Create + "mFamilyCreateFriendPanel/confirmBtn");
        UIScreenReader.Tap(Create + "mFamilyCreateFriendPanel/confirmBtn");
        GameHost.Settle();
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_CREATE_REQ"));
        // " Willows " is sent with its leading and trailing spaces removed.
        Assert.Contains("\"szFamilyName\":\"Willows\"", GameServer.Server.RequestsOf("CS_CMD_FAMILY_CREATE_REQ")[0].Json);
    }

    [Fact]
    public void TickingAFriendCountsAndInvitesThem()
    {
        OpenNameStep();
        Assert.True(UIScreenReader.Type(Create + "mFamilyCreateNamePanel/familyName", "Willows"));
        // The friend list reply holds a single friend, Bob, role 77.
        GameServer.Server.SetReply("CS_CMD_FAMILY_FRIEND_LIST_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_FRIEND_LIST_RES\"},\"stBody\":{\"stCSFamilyFriendListRes\":{\"astFriendList\":[{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"dwLevel\":30}]}}}");
        GameHost.Tap(Create + "mFamilyCreateNamePanel/createBtn");
        GameHost.Tap(Create + "mFamilyCreateFriendPanel/friendList/FamilyCreateFriendListItem/toggle");
        // One ticked friend makes the count read "1/30".
        Assert.Contains(Create + "mFamilyCreateFriendPanel/friendNumbLbl \"1/30\"", GameHost.Screen());
        GameHost.Tap(Create + "mFamilyCreateFriendPanel/confirmBtn");
        // The ticked friend's role id goes into the invite array of the create request.
        Assert.Contains("\"aullInviteRoleID\":[77]", GameServer.Server.RequestsOf("CS_CMD_FAMILY_CREATE_REQ")[0].Json);
    }

    /// <summary>
    /// Belong reply: the role belongs to Oaks (id 7), owned by role 42, Alice.
    /// </summary>
    private const string Belong = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_BELONG_INFO_RES\"},\"stBody\":{\"stCSFamilyBelongInfoRes\":" +
        "{\"bStatus\":2,\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"ullOwnerRoleID\":42,\"szOwnerRoleName\":\"Alice\"}}}";

    /// <summary>
    /// Brief reply with two notices, "Raid at nine" at dwTime 1 and "Be kind" at dwTime 2; the
    /// notice test relies on these times for row order.
    /// </summary>
    private const string Brief = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_BRIEF_INFO_RES\"},\"stBody\":{\"stCSFamilyBriefInfoRes\":" +
        "{\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"szOwnerRoleName\":\"Alice\",\"dwLevel\":3,\"iMoney\":900,\"dwMaintainMoney\":100," +
        "\"dwCurMemberNum\":5,\"dwMaxMemberNum\":20,\"szManifesto\":\"Grow together\",\"dwRights\":65535," +
        "\"astNotice\":[{\"szContent\":\"Raid at nine\",\"dwTime\":1},{\"szContent\":\"Be kind\",\"dwTime\":2}]}}}";

    /// <summary>As GameHost.EnterHall, with Alice the leader of the guild Oaks (the login asks for her guild).</summary>
    private static void EnterHallAsLeader()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        // The guild replies must be queued before confirmButton, because entering the game is what
        // sends the belong and brief requests.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Belong);
        GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Brief);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
    }

    private const string Mine = "/UIRoot/UIMyFamilyTabControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";

    [Fact]
    public void MyGuildShowsItsOverviewAndAnEmptyNoticeSendsNothing()
    {
        EnterHallAsLeader();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/myFamily");
        string screen = GameHost.Screen();
        Assert.Contains(Mine + "overviewPanel/familyName \"Oaks\"", screen);
        Assert.Contains(Mine + "overviewPanel/mainifesto \"Grow together\"", screen);
        Assert.Contains("\"Raid at nine\"", screen);
        Assert.Contains("\"Be kind\"", screen);
        GameHost.Tap(Mine + "overviewPanel/editNoticeBtn");
        GameHost.Tap(Mine + "overviewPanel/inputBox/okBtn");
        // Confirming an empty notice closes the input box without sending a request.
        Assert.DoesNotContain(Mine + "overviewPanel/inputBox/", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_ADD_NOTICE_REQ"));
    }

    private static string Reply(string res, string body, string json)
    {
        // Wraps a body in the reply envelope; for example, Reply("A_RES", "b", "{}") gives
        // {"stHead":{"dwCmd":"A_RES"},"stBody":{"b":{}}}.
        return "{\"stHead\":{\"dwCmd\":\"" + res + "\"},\"stBody\":{\"" + body + "\":" + json + "}}";
    }

    /// <summary>
    /// Tab bar items: "#2", "#3" and "#4" pick the members, applicants and former members tabs.
    /// </summary>
    private const string Tabs = Mine + "FamilyDetailCommonTabBar/grid/UICommonTabBarItem";
    private const string Members = Mine + "memberPanel/";

    /// <summary>
    /// Alice (role 42) at My guild; leader says whether she leads the guild Oaks (else Bob does).
    /// Bob (77) is an officer; the guild seats one vice leader, two elders and four officers.
    /// </summary>
    private static void OpenMyGuild(bool leader = true, int money = 5000)
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        // The leader flag switches three values together: the owner id here (42 for Alice, else 77
        // for Bob), dwRights in the brief reply (65535 or 0), and Alice's bPosition in the member
        // list (1 or 5).
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes",
            "{\"bStatus\":2,\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"ullOwnerRoleID\":" + (leader ? 42 : 77) + "}"));
        // money becomes the guild's iMoney, which the upgrade test lowers from 5000 to 2000;
        // astPositionNum gives each position's current and maximum seats, which the rank box shows
        // as counts.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Reply("CS_CMD_FAMILY_BRIEF_INFO_RES", "stCSFamilyBriefInfoRes",
            "{\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"dwLevel\":2,\"iMoney\":" + money + ",\"dwConstructPower\":500,\"dwCurMemberNum\":2,\"dwMaxMemberNum\":20,\"dwRights\":" + (leader ? 65535 : 0) + "," +
            "\"astPositionNum\":[{\"position\":1,\"curNum\":1,\"maxNum\":1},{\"position\":2,\"curNum\":0,\"maxNum\":1},{\"position\":3,\"curNum\":0,\"maxNum\":2},{\"position\":4,\"curNum\":1,\"maxNum\":4}]}"));
        // Only Alice has bOnline; Bob carries a last login time instead.
        GameServer.Server.SetReply("CS_CMD_FAMILY_MEMBER_LIST_REQ", Reply("CS_CMD_FAMILY_MEMBER_LIST_RES", "stCSFamilyMemberListRes",
            "{\"astMember\":[{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"dwLevel\":12,\"bPosition\":" + (leader ? 1 : 5) + ",\"bOnline\":1,\"dwJoinTime\":1690000000}," +
            "{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"dwLevel\":30,\"bPosition\":4,\"dwJoinTime\":1690000000,\"dwLastLoginTime\":1714000000}]}"));
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/myFamily");
    }

    [Fact]
    public void TheMembersTabListsTheMembersAndMutingOneConfirmsSendsAndFlipsTheButton()
    {
        OpenMyGuild();
        GameHost.Tap(Tabs + "#2");
        string screen = GameHost.Screen();
        Assert.Contains(Members + "memberList/FamilyMemberListItem/name \"Alice\"", screen);
        Assert.Contains(Members + "memberList/FamilyMemberListItem/online \"Online\"", screen);
        Assert.Contains(Members + "memberList/FamilyMemberListItem#2/name \"Bob\"", screen);
        Assert.Contains(Members + "memberList/FamilyMemberListItem#2/positon \"Officer\"", screen);
        // Bob, who is not online, shows his last login time as year.month.day rather than
        // "Online".
        Assert.Contains(Members + "memberList/FamilyMemberListItem#2/online \"2024.04.24\"", screen);

        GameHost.Tap(Members + "memberList/FamilyMemberListItem#2");
        GameHost.Tap(Members + "memberInfo/forbiddenBtn");
        // The mute confirmation names the chosen member.
        Assert.Contains(Box + "content \"Mute Bob in the guild chat?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_MANAGE_MEMBER_REQ", Reply("CS_CMD_FAMILY_MANAGE_MEMBER_RES", "stCSFamilyManageMemberRes", "{\"iResult\":0}"));
        GameHost.Tap(Box + "confirmButton");
        // The three fields are matched as one substring, so the request must list bOper, then the
        // role id, then the guild id, in that order.
        Assert.Contains("\"bOper\":" + (int)PkgCS.MANAGE_FAMILY_MEMBER_OPER.MFM_SHUTUP + ",\"ullRoleID\":77,\"ullFamilyGUID\":7",
            GameServer.Server.RequestsOf("CS_CMD_FAMILY_MANAGE_MEMBER_REQ")[0].Json);
        // After a successful mute the button's label changes to "Unmute".
        Assert.Contains(Members + "memberInfo/shutUpOperLabel \"Unmute\"", GameHost.Screen());
    }

    [Fact]
    public void ManagingAMemberRefusesSelfRemovalAnOfficerAsLeaderAndNoRankChosen()
    {
        OpenMyGuild();
        GameHost.Tap(Tabs + "#2");
        GameHost.Tap(Members + "memberList/FamilyMemberListItem");
        GameHost.Tap(Members + "memberInfo/removeMemberBtn");
        // Alice, in the first row, cannot remove herself; the refusal is a tip.
        Assert.Contains(Tip + "\"You cannot do this to yourself.\"", GameHost.Screen());
        UnityEngine.Engine.Run(5f);

        GameHost.Tap(Members + "memberList/FamilyMemberListItem#2");
        GameHost.Tap(Members + "memberInfo/bossTransformBtn");
        // Bob holds position 4, so handing him leadership is refused before any confirmation box
        // opens.
        Assert.Contains(Tip + "\"Leadership can only be handed to a vice president or senior statesman.\"", GameHost.Screen());
        Assert.DoesNotContain(Box + "content", GameHost.Screen());
        UnityEngine.Engine.Run(5f);

        GameHost.Tap(Members + "memberList/FamilyMemberListItem");
        GameHost.Tap(Members + "memberInfo/positionManageBtn");
        // The rank box title names the member chosen in the list, here Alice.
        Assert.Contains(Members + "memberInfo/setPositionBox/title \"Rank for Alice\"", GameHost.Screen());
        // Pressing OK with no rank ticked is refused; none of the three refusals in this test
        // sends a manage or rank request.
        GameHost.Tap(Members + "memberInfo/setPositionBox/okBtn");
        Assert.Contains(Tip + "\"Choose a rank first.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SET_POSITION_REQ"));
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_MANAGE_MEMBER_REQ"));
    }

    [Fact]
    public void TheApplicantsTabListsApplicantsAndAcceptingOneSendsTheApproval()
    {
        OpenMyGuild();
        // Two applicants: Carol with profession 1 and Dave with profession 4.
        GameServer.Server.SetReply("CS_CMD_FAMILY_APPLYER_LIST_REQ", Reply("CS_CMD_FAMILY_APPLYER_LIST_RES", "stCSFamilyApplyerListRes",
            "{\"astApplyer\":[{\"ullRoleID\":91,\"szRoleName\":\"Carol\",\"dwLevel\":18,\"dwProfession\":1},{\"ullRoleID\":92,\"szRoleName\":\"Dave\",\"dwLevel\":25,\"dwProfession\":4}]}"));
        GameHost.Tap(Tabs + "#3");
        string list = Mine + "mApplyManageControl/applyerList/FamilyApplyerListItem";
        string screen = GameHost.Screen();
        Assert.Contains(list + "/name \"Carol\"", screen);
        // Profession 1 shows as Warrior and profession 4 as Mage.
        Assert.Contains(list + "/job \"Warrior\"", screen);
        Assert.Contains(list + "#2/name \"Dave\"", screen);
        Assert.Contains(list + "#2/job \"Mage\"", screen);
        GameServer.Server.SetReply("CS_CMD_FAMILY_APPROVE_JOIN_REQ", Reply("CS_CMD_FAMILY_APPROVE_JOIN_RES", "stCSFamilyApproveJoinRes", "{\"iResult\":0}"));
        GameHost.Tap(list + "#2/passBtn");
        // Passing Dave sends his id 92, and his row leaves the list once the approval succeeds.
        Assert.Contains("\"ullRoleID\":92", GameServer.Server.RequestsOf("CS_CMD_FAMILY_APPROVE_JOIN_REQ")[0].Json);
        Assert.DoesNotContain("\"Dave\"", GameHost.Screen());
    }

    [Fact]
    public void AMemberWithoutTheRightSeesNoApproveButtons()
    {
        // In the non-leader variant, Bob owns the guild and dwRights is 0.
        OpenMyGuild(false);
        GameServer.Server.SetReply("CS_CMD_FAMILY_APPLYER_LIST_REQ", Reply("CS_CMD_FAMILY_APPLYER_LIST_RES", "stCSFamilyApplyerListRes",
            "{\"astApplyer\":[{\"ullRoleID\":91,\"szRoleName\":\"Carol\",\"dwLevel\":18,\"dwProfession\":1}]}"));
        GameHost.Tap(Tabs + "#3");
        string screen = GameHost.Screen();
        Assert.Contains("FamilyApplyerListItem/name \"Carol\"", screen);
        // Without the rights, the applicant rows have neither a pass button nor a refuse button.
        Assert.DoesNotContain("passBtn", screen);
        Assert.DoesNotContain("refuseBtn", screen);
    }

    [Fact]
    public void TheFormerMembersTabListsWhoLeftAndWhen()
    {
        OpenMyGuild();
        GameServer.Server.SetReply("CS_CMD_FAMILY_HISTORY_MEMBER_LIST_REQ", Reply("CS_CMD_FAMILY_HISTORY_MEMBER_LIST_RES", "stCSFamilyHistoryMemberListRes",
            "{\"astMember\":[{\"ullRoleID\":81,\"szRoleName\":\"Erin\",\"dwLevel\":20,\"dwContribute\":300,\"dwLeaveTime\":1700000000,\"bLeaveStatus\":1}," +
            "{\"ullRoleID\":82,\"szRoleName\":\"Frank\",\"dwLevel\":22,\"dwContribute\":150,\"dwLeaveTime\":1710000000,\"bLeaveStatus\":1}]}"));
        GameHost.Tap(Tabs + "#4");
        string list = Mine + "mHistoryMemberControl/historyMemberList/FamilyHistoryMemberListItem";
        string screen = GameHost.Screen();
        Assert.Contains(list + "/name \"Erin\"", screen);
        // The leave time shows as year.month.day; "hisoryContribute" is the control's name as it
        // stands.
        Assert.Contains(list + "/leaveTime \"2023.11.14\"", screen);
        Assert.Contains(list + "#2/name \"Frank\"", screen);
        Assert.Contains(list + "#2/hisoryContribute \"150\"", screen);
    }

    [Fact]
    public void AutoAcceptShowsTheServersRulesSummarisesTheEditAndSendsIt()
    {
        OpenMyGuild();
        // The server's current rules are level 20 and power 5000, with the other two conditions at
        // zero.
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_AUTO_JOIN_REQ", Reply("CS_CMD_FAMILY_GET_AUTO_JOIN_RES", "stCSFamilyGetAutoJoinRes", "{\"iResult\":0,\"adwCondition\":[20,5000,0,0]}"));
        GameHost.Tap(Mine + "settingAutoJoinBtn");
        string rules = Mine + "mSettingAutoJoinObj/";
        Assert.Contains(rules + "levelItem/mInputNum [input] \"20\"", GameHost.Screen());
        Assert.Contains(rules + "powerItem/mInputNum [input] \"5000\"", GameHost.Screen());
        // The add button raises the level from 20 to 21, and the power toggle then drops the power
        // rule.
        GameHost.Tap(rules + "levelItem/mAddNumEvent");
        GameHost.Tap(rules + "powerItem/mIsSelectToggle");
        GameHost.Tap(rules + "confirmSettingBtn");
        // The summary lists only the rules still selected, here just level 21.
        Assert.Contains(Mine + "mSettingAutoJoinConfirmObj/mSettingAutoJoinConfirmContent \"Players are accepted at once when they have:\\nlevel 21 or more\\n\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_SET_AUTO_JOIN_REQ", Reply("CS_CMD_FAMILY_SET_AUTO_JOIN_RES", "stCSFamilySetAutoJoinRes", "{\"iResult\":0}"));
        GameHost.Tap(Mine + "mSettingAutoJoinConfirmObj/confirmSettingResultBtn");
        // The sent conditions keep all four slots: 21 for level, and zeros for the dropped power
        // rule and the two unused ones.
        Assert.Contains("[21,0,0,0]", GameServer.Server.RequestsOf("CS_CMD_FAMILY_SET_AUTO_JOIN_REQ")[0].Json);
    }

    [Fact]
    public void UpgradingTheGuildConfirmsTheCostAndSendsTheNextLevelUnlessMoneyIsShort()
    {
        OpenMyGuild();
        GameHost.Tap(Mine + "upgradefamilyBtn");
        // At guild level 2 the box quotes 300 build power and 3000 guild money; the guild holds
        // 500 and 5000, so the upgrade goes ahead.
        Assert.Contains(Box + "content \"Upgrade the guild for 300 build power and 3000 guild money?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_UPGRADE_REQ", Reply("CS_CMD_FAMILY_UPGRADE_RES", "stCSFamilyUpgradeRes", "{\"iResult\":0}"));
        GameHost.Tap(Box + "confirmButton");
        // The request asks for level 3, one above the current 2.
        Assert.Contains("\"dwLevel\":3", GameServer.Server.RequestsOf("CS_CMD_FAMILY_UPGRADE_REQ")[0].Json);
        Assert.Contains(Tip + "\"The guild rose to level 3.\"", GameHost.Screen());

        // The whole login runs again with 2000 guild money, less than the 3000 quoted.
        OpenMyGuild(true, 2000);
        GameHost.Tap(Mine + "upgradefamilyBtn");
        GameHost.Tap(Box + "confirmButton");
        // The shortage tip appears after confirming, and no upgrade request follows it.
        Assert.Contains(Tip + "\"" + Localization.instance.Get("FAMILY_UPGRADE_BE_SHORT_Of_FAMILY_MONEY") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_UPGRADE_REQ"));
    }

    [Fact]
    public void AMemberLeavesTheGuildAfterConfirmingAndTheHallShowsTheGuildScreen()
    {
        OpenMyGuild(false);
        // A member without rights is not shown the upgrade button.
        Assert.DoesNotContain(Mine + "upgradefamilyBtn", GameHost.Screen());
        GameHost.Tap(Mine + "leaveFamilyBtn");
        Assert.Contains(Box + "content \"Leave the guild?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_LEAVE_REQ", Reply("CS_CMD_FAMILY_LEAVE_RES", "stCSFamilyLeaveRes", "{\"iResult\":0}"));
        GameHost.Tap(Box + "confirmButton");
        // Confirming sends exactly one leave request.
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_LEAVE_REQ"));
        string screen = GameHost.Screen();
        // Back on the guild screen the create button shows again, and no part of My guild remains.
        Assert.Contains("/UIRoot/UIFamilyControl/createFamily", screen);
        Assert.DoesNotContain(Mine, screen);
    }

    [Fact]
    public void SigningUpForAGuildBeingFoundedConfirmsAndMarksItSigned()
    {
        OpenGuildList();
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATING_LIST_REQ", Creating);
        GameHost.Tap(List + "tabBar/list[1]");
        string row = List + "mPrepareListControl/ListContainer/CreatingFamilyListItem";
        // Row 2 is Firs, founded by Erin, and the confirmation box names both.
        GameHost.Tap(row + "#2/OkButton");
        Assert.Contains(Box + "content \"Sign up for Firs, founded by Erin?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_SIGN_CREATING_REQ", Reply("CS_CMD_FAMILY_SIGN_CREATING_RES", "stCSFamilySignCreatingRes", "{\"iResult\":0,\"ullFamilyGUID\":12}"));
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"ullFamilyGUID\":12", GameServer.Server.RequestsOf("CS_CMD_FAMILY_SIGN_CREATING_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(row + "#2/signStatus \"Applied\"", screen);
        // Firs had 4 of 5 signatures, so a successful sign-up makes it 5/5; the row then reads
        // Applied and loses its sign-up button.
        Assert.Contains(row + "#2/memberCountAndMax \"5/5\"", screen);
        Assert.DoesNotContain(row + "#2/OkButton", screen);
    }

    [Fact]
    public void TheFounderCancelsTheGuildBeingFoundedAndCanCreateAgain()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        // The belong reply describes Willows, founded by Alice (role 42), with 2 of the 5
        // signatures needed; no brief reply is queued in this test.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes",
            "{\"bStatus\":1,\"bMemberState\":2,\"ullFamilyGUID\":9,\"szFamilyName\":\"Willows\",\"ullOwnerRoleID\":42,\"dwSignCount\":2,\"dwNeedSignCount\":5}"));
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        string status = "/UIRoot/UIFamilyControl/creatingStatus/";
        Assert.Contains(status + "familyName \"Willows\"", GameHost.Screen());
        Assert.Contains(status + "signNum \"2/5\"", GameHost.Screen());
        // While a guild is being founded, the founding status panel takes the place of the create
        // button.
        Assert.DoesNotContain("/UIRoot/UIFamilyControl/createFamily", GameHost.Screen());

        GameHost.Tap(status + "cancelCreatBtn");
        Assert.Contains(Box + "content \"Stop founding this guild?\"", GameHost.Screen());
        // The cancel reply returns bStatus 0, after which the create button returns with its label
        // and the status panel goes away.
        GameServer.Server.SetReply("CS_CMD_FAMILY_CANCEL_CREATING_REQ", Reply("CS_CMD_FAMILY_CANCEL_CREATING_RES", "stCSFamilyCancelCreatingRes", "{\"iResult\":0,\"bStatus\":0}"));
        GameHost.Tap(Box + "confirmButton");
        // The cancel request carries id 9 from the belong reply.
        Assert.Contains("\"ullFamilyGUID\":9", GameServer.Server.RequestsOf("CS_CMD_FAMILY_CANCEL_CREATING_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIFamilyControl/createFamily \"Create guild\" [tap]", screen);
        Assert.DoesNotContain(status, screen);
    }

    [Fact]
    public void TheLeaderPostsANoticeDeletesOneAndRewritesTheManifesto()
    {
        EnterHallAsLeader();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/myFamily");
        string overview = Mine + "overviewPanel/";
        GameHost.Tap(overview + "editNoticeBtn");
        Assert.True(UIScreenReader.Type(overview + "inputBox/input", "Dance at eight"));
        GameServer.Server.SetReply("CS_CMD_FAMILY_ADD_NOTICE_REQ", Reply("CS_CMD_FAMILY_ADD_NOTICE_RES", "stCSFamilyAddNoticeRes",
            "{\"iResult\":0,\"stNotice\":{\"szContent\":\"Dance at eight\",\"dwTime\":3}}"));
        GameHost.Tap(overview + "inputBox/okBtn");
        Assert.Contains("\"szContent\":\"Dance at eight\"", GameServer.Server.RequestsOf("CS_CMD_FAMILY_ADD_NOTICE_REQ")[0].Json);
        // The new notice, with the highest dwTime, takes the first row.
        Assert.Contains(overview + "notice/FamilyNoticeListItem/content \"Dance at eight\"", GameHost.Screen());

        GameServer.Server.SetReply("CS_CMD_FAMILY_DEL_NOTICE_REQ", Reply("CS_CMD_FAMILY_DEL_NOTICE_RES", "stCSFamilyDelNoticeRes", "{\"iResult\":0}"));
        // After the add, the rows run by dwTime 3, 2, 1, so row 2 is "Be kind" (dwTime 2).
        GameHost.Tap(overview + "notice/FamilyNoticeListItem#2/delButton");
        // The delete request names the notice by its text.
        Assert.Contains("\"szContent\":\"Be kind\"", GameServer.Server.RequestsOf("CS_CMD_FAMILY_DEL_NOTICE_REQ")[0].Json);
        Assert.DoesNotContain("\"Be kind\"", GameHost.Screen());

        // The manifesto button reuses the same input box as the notice button.
        GameHost.Tap(overview + "editXuanyanBtn");
        Assert.True(UIScreenReader.Type(overview + "inputBox/input", "Stronger together"));
        GameServer.Server.SetReply("CS_CMD_FAMILY_SET_MANIFESTO_REQ", Reply("CS_CMD_FAMILY_SET_MANIFESTO_RES", "stCSFamilySetManifestoRes", "{\"iResult\":0}"));
        GameHost.Tap(overview + "inputBox/okBtn");
        Assert.Contains("\"szManifesto\":\"Stronger together\"", GameServer.Server.RequestsOf("CS_CMD_FAMILY_SET_MANIFESTO_REQ")[0].Json);
        Assert.Contains(overview + "mainifesto \"Stronger together\"", GameHost.Screen());
    }

    [Fact]
    public void SettingARankShowsTheSeatsAndSendsTheChosenRankUnlessItIsFull()
    {
        OpenMyGuild();
        GameHost.Tap(Tabs + "#2");
        GameHost.Tap(Members + "memberList/FamilyMemberListItem#2");
        GameHost.Tap(Members + "memberInfo/positionManageBtn");
        string box = Members + "memberInfo/setPositionBox/";
        string screen = GameHost.Screen();
        Assert.Contains(box + "title \"Rank for Bob\"", screen);
        // positionItems[1] is position 3 with 0 of 2 seats taken; positionItems[2] is position 4
        // with 1 of 4, which is Bob's rank and is ticked when the box opens.
        Assert.Contains(box + "positionItems[1]/countLabel \"0/2\"", screen);
        Assert.Contains(box + "positionItems[2]/countLabel \"1/4\"", screen);
        Assert.Contains(box + "positionItems[2]/toggle [toggle on]", screen);
        GameHost.Tap(box + "positionItems[1]/toggle");
        // The reply confirms that role 77 now holds position 3.
        GameServer.Server.SetReply("CS_CMD_FAMILY_SET_POSITION_REQ", Reply("CS_CMD_FAMILY_SET_POSITION_RES", "stCSFamilySetPositionRes", "{\"iResult\":0,\"ullRoleID\":77,\"bPosition\":3}"));
        GameHost.Tap(box + "okBtn");
        Assert.Contains("\"ullRoleID\":77,\"bPosition\":3", GameServer.Server.RequestsOf("CS_CMD_FAMILY_SET_POSITION_REQ")[0].Json);
        Assert.DoesNotContain(box, GameHost.Screen());
        // The box closes, and Bob's row shows Elder for position 3.
        Assert.Contains(Members + "memberList/FamilyMemberListItem#2/positon \"Elder\"", GameHost.Screen());

        GameHost.Tap(Members + "memberInfo/positionManageBtn");
        GameHost.Tap(box + "positionItems[0]/toggle");
        // Fills the single position 2 seat directly on FamilyManager while the box is open, so the
        // change only shows once the box is opened again.
        Singleton<FamilyManager>.GetInstance().GetPositionNum(2).curNum = 1;
        GameHost.Tap(Members + "memberInfo/setPositionBox/noBtn");
        GameHost.Tap(Members + "memberInfo/positionManageBtn");
        // On reopening, positionItems[0] (position 2) shows 1/1, which is full.
        Assert.Contains(box + "positionItems[0]/countLabel \"1/1\"", GameHost.Screen());
        GameHost.Tap(box + "positionItems[0]/toggle");
        GameHost.Tap(box + "okBtn");
        Assert.Contains(Tip + "\"No seat of this rank is free.\"", GameHost.Screen());
        // The full rank is refused, and the one earlier rank request stays the only one.
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SET_POSITION_REQ"));
    }

    [Fact]
    public void TheDetailsButtonShowsTheGuildsDetailsUntilClosed()
    {
        OpenGuildList();
        // No reply is queued for this tap, so the panel shows the list entry of row 2, Oaks: owner
        // Bob and 5 of 20 members.
        GameHost.Tap(Rows + "#2/CheckButton");
        string details = "/UICommonManager/UIFamilyDetailComplaintControl/";
        Assert.Contains(details + "nameLabel \"Oaks\"", GameHost.Screen());
        Assert.Contains(details + "ownerLabel \"Bob\"", GameHost.Screen());
        Assert.Contains(details + "memberLabel \"5/20\"", GameHost.Screen());
        GameHost.Tap(details + "closeButton");
        // Closing removes the details panel.
        Assert.DoesNotContain(details, GameHost.Screen());
    }
}
