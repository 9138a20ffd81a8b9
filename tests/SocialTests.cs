using Xunit;

/// <summary>Friends (JOBS.md §9) and the task hub (§10), reached by the hall's friend and task buttons.</summary>
public class SocialTests
{
    private const string FriendList = "/UIRoot/UIFriendListControl/friendList/";

    private const string TwoFriends = "{\"stHead\":{\"dwCmd\":\"CSCMD_GAME_FRIEND_RANK_RES\"},\"stBody\":{\"stCSGameFriendRankRes\":{\"wPage\":0,\"wPageNum\":1,\"dwTotalNum\":2,\"astFriend\":[" +
        "{\"szOpenID\":\"bob-open\",\"ullRoleID\":7,\"szRoleName\":\"Bob\",\"dwLevel\":20,\"dwFightValue\":900}," +
        "{\"szOpenID\":\"carol-open\",\"ullRoleID\":8,\"szRoleName\":\"Carol\",\"dwLevel\":15,\"dwFightValue\":700}]}}}";

    private const string NoFriends = "{\"stHead\":{\"dwCmd\":\"CSCMD_GAME_FRIEND_RANK_RES\"},\"stBody\":{\"stCSGameFriendRankRes\":{\"wPage\":0,\"wPageNum\":1,\"dwTotalNum\":0}}}";

    /// <summary>From the start to the hall, then the friend button with that ranking page.</summary>
    private static void OpenFriends(string rankReply)
    {
        GameHost.EnterHall();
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
        Assert.Contains("\"wPage\":0", GameServer.Server.RequestsOf("CSCMD_GAME_FRIEND_RANK_REQ")[0].Json);
    }

    [Fact]
    public void AHeartGoesToTheTappedFriend()
    {
        OpenFriends(TwoFriends);
        GameHost.Tap(FriendList + "UIFriendListItem#2/heartButton");
        string sent = GameServer.Server.RequestsOf("CSCMD_SEND_HEART_REQ")[0].Json;
        Assert.Contains("\"ullRoleID\":8", sent);
    }

    [Fact]
    public void DeleteModeWithNoFriendsShowsTheTipInstead()
    {
        OpenFriends(NoFriends);
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        Assert.Contains("You have no friends to remove.", GameHost.Screen());
    }

    [Fact]
    public void RemovingAFriendAsksFirstThenTellsTheServer()
    {
        OpenFriends(TwoFriends);
        GameHost.Tap("/UIRoot/UIFriendListControl/deleteBtn");
        GameHost.Tap(FriendList + "UIFriendListItem/removeBtn");
        Assert.Contains("Remove this friend?", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"ullRoleID\":7", GameServer.Server.RequestsOf("CSCMD_FRIEND_REMOVE_REQ")[0].Json);
    }

    [Theory]
    [InlineData("")]
    [InlineData("12a")]
    public void FindingAFriendByABadIdShowsTheError(string id)
    {
        OpenFriends(TwoFriends);
        GameHost.Tap("/UIRoot/UIFriendMgrControl/tabBar/list[1]");
        GameHost.Tap("/UIRoot/UIAddFriendControl/findFriendBtn");
        Assert.True(UIScreenReader.Type("/UIRoot/UIAddFriendControl/FindFriendPanel(Clone)/Input", id));
        GameHost.Tap("/UIRoot/UIAddFriendControl/FindFriendPanel(Clone)/ConfirmButton");
        Assert.Contains("Enter a role ID (digits only).", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_QUERY_ROLE_BRIEF_BY_ID_REQ"));
    }

    /// <summary>From the start to the hall, then the task button.</summary>
    private static void OpenTaskHub()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/taskButton");
    }

    [Fact]
    public void TheSignInTabShowsTheMonth()
    {
        OpenTaskHub();
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[1]");
        Assert.Contains("/UIRoot/UIMonthSignInControl/mEvtDescBtn \"Rules\" [tap]", GameHost.Screen());
    }

    [Fact]
    public void TheSignInRulesOpenFromTheirButton()
    {
        OpenTaskHub();
        GameHost.Tap("/UIRoot/UIMonthSignInControl/mEvtDescBtn");
        UIMonthSignInControl signIn = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().mMonthSignInControl as UIMonthSignInControl;
        Assert.True(signIn.mDescPanel.activeSelf);
    }

    [Fact]
    public void TheQuestTabWithNothingToShowSaysSo()
    {
        OpenTaskHub();
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[3]");
        Assert.Contains("There are no quests to show.", GameHost.Screen());
    }
}
