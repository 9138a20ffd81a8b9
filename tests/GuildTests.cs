using Assets.Scripts.Common;
using Xunit;

public class GuildTests
{
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";
    private const string List = "/UIRoot/UIFamilyListTabControl/";
    private const string Rows = List + "mFamilyListControl/ListContainer/CreatedFamilyListItem";
    private const string Create = "/UIRoot/UIFamilyCreateControl/";

    private const string Created = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATED_LIST_RES\"},\"stBody\":{\"stCSFamilyCreatedListRes\":{\"astFamilyList\":[" +
        "{\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"dwLevel\":3,\"dwFightPoint\":12345,\"szOwnerRoleName\":\"Bob\",\"dwCurMemberNum\":5,\"dwMaxMemberNum\":20}," +
        "{\"ullFamilyGUID\":8,\"szFamilyName\":\"Elms\",\"dwLevel\":5,\"dwFightPoint\":500,\"szOwnerRoleName\":\"Carol\",\"dwCurMemberNum\":9,\"dwMaxMemberNum\":30}]}}}";

    private const string Creating = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATING_LIST_RES\"},\"stBody\":{\"stCSFamilyCreatingListRes\":{\"astFamilyList\":[" +
        "{\"ullFamilyGUID\":11,\"szFamilyName\":\"Pines\",\"ullOwnerRoleID\":5,\"szOwnerRoleName\":\"Dave\",\"dwSignCount\":2,\"dwNeedSignCount\":5}," +
        "{\"ullFamilyGUID\":12,\"szFamilyName\":\"Firs\",\"ullOwnerRoleID\":6,\"szOwnerRoleName\":\"Erin\",\"dwSignCount\":4,\"dwNeedSignCount\":5}]}}}";

    /// <summary>From the hall's guild button to the founded guilds list.</summary>
    private static void OpenGuildList()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATED_LIST_REQ", Created);
        GameHost.Tap("/UIRoot/UIFamilyControl/familyList");
    }

    /// <summary>A role of level 30 with gold and diamonds enough to found a guild, at the wizard's name step.</summary>
    private static void OpenNameStep()
    {
        GameHost.EnterHall();
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        leader.LeaderCharacter.Level = 30;
        leader.mMoney = 200000;
        leader.mDiamond = 500;
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/createFamily");
        GameHost.Tap(Create + "mFamilyCreateDesPanel/createBtn");
        GameHost.Tap(Create + "mFamilyCreateCostPanel/NextBtn");
    }

    [Fact]
    public void TheGuildListShowsFoundedGuildsByLevelAndSortsByName()
    {
        OpenGuildList();
        string screen = GameHost.Screen();
        Assert.Contains(Rows + "/familyName \"Elms\"", screen);
        Assert.Contains(Rows + "#2/familyName \"Oaks\"", screen);
        Assert.Contains(Rows + "#2/fightPoint \"1234\"", screen);
        Assert.Contains(Rows + "#2/memberCountAndMax \"5/20\"", screen);
        GameHost.Tap(List + "nameBtn");
        Assert.Contains(Rows + "/familyName \"Elms\"", GameHost.Screen());
        GameHost.Tap(List + "levelBtn");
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
    public void CreatingAGuildBelowTheSignLevelShowsTheLevelTip()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/SociatyBtn");
        GameHost.Tap("/UIRoot/UIFamilyControl/createFamily");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("CREATE_FAMILY_NEED_LEVEL", 20) + "\"", GameHost.Screen());
        Assert.DoesNotContain(Create, GameHost.Screen());
    }

    [Fact]
    public void CreatingAGuildWithABlankNameShowsTheNameError()
    {
        OpenNameStep();
        Assert.True(UIScreenReader.Type(Create + "mFamilyCreateNamePanel/familyName", "   "));
        GameHost.Tap(Create + "mFamilyCreateNamePanel/createBtn");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("UIChooseRoleControlNameError3") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_FRIEND_LIST_REQ"));
    }

    [Fact]
    public void CreatingAGuildSendsTheTrimmedNameOnce()
    {
        OpenNameStep();
        Assert.True(UIScreenReader.Type(Create + "mFamilyCreateNamePanel/familyName", " Willows "));
        GameHost.Tap(Create + "mFamilyCreateNamePanel/createBtn");
        GameServer.Server.SetReply("CS_CMD_FAMILY_CREATE_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_CREATE_RES\"},\"stBody\":{\"stCSFamilyCreateRes\":{\"ullFamilyGUID\":9}}}");
        GameHost.Tap(Create + "mFamilyCreateFriendPanel/confirmBtn");
        UIScreenReader.Tap(Create + "mFamilyCreateFriendPanel/confirmBtn");
        GameHost.Settle();
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_CREATE_REQ"));
        Assert.Contains("\"szFamilyName\":\"Willows\"", GameServer.Server.RequestsOf("CS_CMD_FAMILY_CREATE_REQ")[0].Json);
    }

    private const string Belong = "{\"stHead\":{\"dwCmd\":\"CS_CMD_FAMILY_BELONG_INFO_RES\"},\"stBody\":{\"stCSFamilyBelongInfoRes\":" +
        "{\"bStatus\":2,\"ullFamilyGUID\":7,\"szFamilyName\":\"Oaks\",\"ullOwnerRoleID\":42,\"szOwnerRoleName\":\"Alice\"}}}";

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
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Belong);
        GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Brief);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
    }

    private const string Mine = "/UIRoot/UIMyFamilyTabControl/";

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
        Assert.DoesNotContain(Mine + "overviewPanel/inputBox/", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_ADD_NOTICE_REQ"));
    }
}
