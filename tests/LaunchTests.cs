/*
 * Exercises the launch flow from tap-to-start to entering a server: the terms notice, the server
 * lists, the unfinished-update prompt, guest renaming, missing network, account buttons, page
 * buttons and request timeouts. Each test calls GameHost.Start with TwoServers and then checks the
 * screen dump, files under Application.persistentDataPath, WgPlatform and Boot state, and the
 * requests GameServer received. A tap on enterGameBtn sends CSCMDC104, so counting those requests
 * tells whether the client went ahead or stopped to ask. The tests that change network
 * reachability or WgPlatform accounts set them back before they end.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// One group with two servers on the local host. Server 1 is recommended and uses port 8001.
    /// Server 2 uses 8002 and carries roleCount 2, which puts it in the owned list as "Roles: 2".
    /// </summary>
    private const string TwoServers = "{ \"groups\": [ { \"name\": \"Group 1\", \"servers\": [" +
        " { \"id\": 1, \"name\": \"Server 1\", \"ip\": \"127.0.0.1\", \"port\": \"8001\", \"status\": 3, \"recommended\": true }," +
        " { \"id\": 2, \"name\": \"Server 2\", \"ip\": \"127.0.0.1\", \"port\": \"8002\", \"status\": 1, \"flag\": 1, \"roleCount\": 2 } ] } ] }";

    [Fact]
    public void AcceptingTheTermsRecordsThemAndSignsIn()
    {
        GameHost.Start(TwoServers);
        Assert.Equal("LaunchState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
        string screen = GameHost.Screen();
        Assert.Contains("/LaunchScene/gridExtend/appVersion \"1.0.0\"", screen);
        Assert.Contains("/LaunchScene/TabToStartPanel/startEvent [tap]", screen);

        GameHost.Tap("/LaunchScene/TabToStartPanel/startEvent");
        // Before agreeing, NoticeMD5.txt does not exist yet.
        Assert.Contains("/LaunchScene/noticePanel/noticeContent \"" + GameHost.Terms + "\"", GameHost.Screen());
        Assert.False(System.IO.File.Exists(Application.persistentDataPath + "/NoticeMD5.txt"));

        GameHost.Tap("/LaunchScene/noticePanel/agreeNotice");
        // Agreeing writes that file with a single line, closes the notice and shows Server 1, the
        // recommended one, as the default.
        Assert.Single(System.IO.File.ReadAllLines(Application.persistentDataPath + "/NoticeMD5.txt"));
        Assert.DoesNotContain("noticePanel", GameHost.Screen());
        Assert.Contains("/UIRoot/UILoginSvrControl/defaultSvrItem/label \"Server 1\"", GameHost.Screen());

        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        Assert.Single(GameServer.Server.RequestsOf("CSCMDC104"));
        // enterGameBtn sends exactly one CSCMDC104 and connects on the default server's port,
        // 8001.
        Assert.Equal("8001", SSNetwork.ConnectedPort);
    }

    [Fact]
    public void RefusingTheTermsGoesBackToTapToStart()
    {
        GameHost.Start(TwoServers);
        GameHost.Tap("/LaunchScene/TabToStartPanel/startEvent");
        GameHost.Tap("/LaunchScene/noticePanel/refuseNotice");
        string screen = GameHost.Screen();
        Assert.DoesNotContain("noticePanel", screen);
        Assert.Contains("/LaunchScene/TabToStartPanel/startEvent [tap]", screen);
        // Refusing writes no NoticeMD5.txt and never creates the login server control, leaving
        // tap-to-start tappable.
        Assert.False(System.IO.File.Exists(Application.persistentDataPath + "/NoticeMD5.txt"));
        Assert.Null(MonoSingleton<UILaunchManager>.GetInstance().GetComponentInChildren<UILoginSvrControl>(true));
    }

    [Fact]
    public void TheServerListShowsTheRecommendedAndOwnedServersAndEntersTheChosenOne()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();

        // The default item opens the full list with Server 1. MySvrBtn switches to owned servers
        // only, where Server 2 shows Roles: 2, and entering after choosing it connects on 8002.
        GameHost.Tap("/UIRoot/UILoginSvrControl/defaultSvrItem");
        string screen = GameHost.Screen();
        Assert.DoesNotContain("UILoginSvrControl", screen);
        Assert.Contains("/UIRoot/UISvrListControl/SvrList/SvrList/SvrTabBarItem/label \"Server 1\"", screen);

        GameHost.Tap("/UIRoot/UISvrListControl/MySvrBtn");
        screen = GameHost.Screen();
        Assert.DoesNotContain("Server 1", screen);
        Assert.Contains("/UIRoot/UISvrListControl/MyOwnSvrList/SvrList/SvrTabBarItem/roleCount \"Roles: 2\"", screen);
        GameHost.Tap("/UIRoot/UISvrListControl/MyOwnSvrList/SvrList/SvrTabBarItem");

        GameHost.Tap("/UIRoot/UISvrListControl/EnterGameBtn");
        Assert.Single(GameServer.Server.RequestsOf("CSCMDC104"));
        Assert.Equal("8002", SSNetwork.ConnectedPort);
    }

    /// <summary>With no last login, the owned list selects its first server, which enter goes to.</summary>
    [Fact]
    public void TheOwnedListWithNoLastLoginEntersItsFirstServer()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();
        GameHost.Tap("/UIRoot/UILoginSvrControl/defaultSvrItem");
        GameHost.Tap("/UIRoot/UISvrListControl/MySvrBtn");
        GameHost.Tap("/UIRoot/UISvrListControl/EnterGameBtn");
        Assert.Single(GameServer.Server.RequestsOf("CSCMDC104"));
        Assert.Equal("8002", SSNetwork.ConnectedPort);
    }

    [Fact]
    public void EnteringBeforeTheUpdateFinishedAsksFirstAndOkLetsThePlayerIn()
    {
        GameHost.Start(TwoServers);
        // Logging in through OnlineModule in code, instead of GameHost.SignIn, leaves the update
        // unfinished. Enter then sends nothing and asks first.
        Singleton<OnlineModule>.GetInstance().Login(null, null);
        GameHost.Settle();

        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDC104"));
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"The update did not finish (code 0). Enter the game anyway?\"", GameHost.Screen());

        // Confirming marks Boot.IsUpdateSuccess true, and only the next enter tap sends CSCMDC104.
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.True(MonoSingleton<Boot>.GetInstance().IsUpdateSuccess);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        Assert.Single(GameServer.Server.RequestsOf("CSCMDC104"));
    }

    [Fact]
    public void AGuestNamesTheAccountBeforeTheRolesAreListedAgain()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();
        // The role-list answer sets bGuestNeedRename, so entering opens the rename control with an
        // empty input.
        GameServer.Server.SetReply("CSCMDC104", "{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"bGuestNeedRename\":1}}}");
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        Assert.Contains("/UIRoot/UIGuestRenameControl/nameInput [input] \"\"", GameHost.Screen());

        // Confirming an empty name shows a message and sends no rename request; the message is
        // dismissed before a name is typed.
        GameHost.Tap("/UIRoot/UIGuestRenameControl/confirmButton");
        Assert.Contains("\"Enter a name.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_CHANGE_GUEST_NAME_REQ"));
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");

        GameServer.Server.SetReply("CSCMDID_CHANGE_GUEST_NAME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_CHANGE_GUEST_NAME_RES\"},\"stBody\":{\"stCSChangeGuestNameRes\":{\"iResult\":0}}}");
        Assert.True(UIScreenReader.Type("/UIRoot/UIGuestRenameControl/nameInput", "Aki"));
        GameHost.Tap("/UIRoot/UIGuestRenameControl/confirmButton");
        Assert.Contains("\"szRoleName\":\"Aki\"", GameServer.Server.RequestsOf("CSCMDID_CHANGE_GUEST_NAME_REQ")[0].Json);
        // After a successful rename the client asks for the role list again, so CSCMDC104 has been
        // sent twice.
        Assert.Equal(2, GameServer.Server.RequestsOf("CSCMDC104").Count);
    }

    [Fact]
    public void WithoutNetworkTheLaunchScreenAsksAgainOrQuits()
    {
        // Reachability is shared by all tests, so the finally block restores it even when an
        // assertion fails.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            GameHost.Start(TwoServers);
            Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"The network is not available. Try again?\"", GameHost.Screen());
            // With no network, confirm retries and the same message returns; cancel then requests
            // quit.
            GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
            Assert.Contains("The network is not available.", GameHost.Screen());
            GameHost.Tap("/UICommonManager/UIMessageBoxControl/cancelButton");
            Assert.True(Application.quitRequested);

            GameHost.Start(TwoServers);
            // After a second Start, restoring the network before confirm lets the retry pass,
            // closing the box with no quit requested.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
            Assert.DoesNotContain("UIMessageBoxControl", GameHost.Screen());
            Assert.False(Application.quitRequested);
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    [Fact]
    public void TheSnsAndMailButtonsBindAndRestoreTheAccountAndRestForFiveSeconds()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();
        string guest = WgPlatform.OpenId;
        WgPlatform.SnsAccount = "sns-1";
        WgPlatform.MailAccount = "mail-7";

        // Tapping the first bind button leaves it untappable until 5 seconds pass;
        // Engine.Run(5.1f) goes just past that.
        GameHost.Tap("/LaunchScene/btns/WeixinLogin");
        Assert.DoesNotContain("/LaunchScene/btns/WeixinLogin [tap]", GameHost.Screen());
        Engine.Run(5.1f);
        Assert.Contains("/LaunchScene/btns/WeixinLogin [tap]", GameHost.Screen());

        // The restore-from-mail button switches WgPlatform.OpenId to the mail account, and the
        // other bind button switches it back to the guest id saved after sign-in.
        GameHost.Tap("/LaunchScene/btns/RestoreFromMailBtn");
        Assert.Equal("mail-7", WgPlatform.OpenId);
        GameHost.Tap("/LaunchScene/btns/QQLogin");
        Assert.Equal(guest, WgPlatform.OpenId);
        // The accounts are cleared so later tests find none set.
        WgPlatform.SnsAccount = null;
        WgPlatform.MailAccount = null;
    }

    [Fact]
    public void TheRefundAndNewsButtonsOpenTheirPages()
    {
        GameHost.Start(TwoServers);
        GameHost.Tap("/LaunchScene/RefundBtn");
        GameHost.Tap("/LaunchScene/GuestLogin");
        // openedURLs keeps pages in tap order: the refund page first, carrying AuthManager's
        // OpenID as user_id, then the news page.
        Assert.Equal("https://game.example/refund-form/?user_id=" + Singleton<AuthManager>.GetInstance().OpenID, Application.openedURLs[0]);
        Assert.Equal("https://game.example/news/?from=ingame", Application.openedURLs[1]);
    }

    [Fact]
    public void WithoutAnAnswerToEnteringTheScreenUnlocksAndTheFailureShows()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        // The enter request gets no answer, so the screen lock stays up while the client waits.
        Assert.Contains("/UICommonManager/UIScreenLockControl/modal", GameHost.Screen());

        // Running one second past REQUEST_TIMEOUT_SECONDS and settling removes the lock, shows the
        // no-answer message and leaves the root state at LaunchState.
        Engine.Run(SSNetwork.REQUEST_TIMEOUT_SECONDS + 1f);
        GameHost.Settle();
        string screen = GameHost.Screen();
        Assert.DoesNotContain("UIScreenLockControl", screen);
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"The server did not answer. Please try again.\"", screen);
        Assert.Equal("LaunchState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void ADuplicateGuestNameIsNumberedAfterTheMessage()
    {
        GameHost.Start(TwoServers);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", "{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"bGuestNeedRename\":1}}}");
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        // The rename answer carries ERR_GUEST_MIGRATION_DUOLICATENAME, which must bring up the
        // taken-name message.
        GameServer.Server.SetReply("CSCMDID_CHANGE_GUEST_NAME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_CHANGE_GUEST_NAME_RES\"},\"stBody\":{\"stCSChangeGuestNameRes\":{\"iResult\":" + (int)PkgCS.ERR_CHANGE_GUEST_NAME_RESULT.ERR_GUEST_MIGRATION_DUOLICATENAME + "}}}");
        Assert.True(UIScreenReader.Type("/UIRoot/UIGuestRenameControl/nameInput", "Aki"));
        GameHost.Tap("/UIRoot/UIGuestRenameControl/confirmButton");
        Assert.Contains("\"That name is taken; a number has been added to it.\"", GameHost.Screen());

        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        string name = GameHost.Screen();
        // After the message is dismissed, the input holds the typed name followed by one or more
        // digits.
        Assert.Matches("/UIRoot/UIGuestRenameControl/nameInput \\[input\\] \"Aki[0-9]+\"", name);
    }
}
