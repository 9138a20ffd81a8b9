/*
 * Drives the game through GameHost taps and checks the hall in two ways: the text dump from
 * GameHost.Screen(), and the UIHallManager singleton's view type and each control's controlEnabled
 * flag. Most tests start from GameHost.EnterHall(). The last test walks the login by hand so it
 * can change the role login reply before the hall opens.
 */
using Assets.Scripts.Common;
using Xunit;

public class HallTests
{
    /// <summary>
    /// Fetched afresh on each use, so every assertion reads the manager's state after the taps
    /// before it.
    /// </summary>
    private static UIHallManager Hall
    {
        get { return MonoSingleton<UIHallManager>.GetInstance(); }
    }

    [Fact]
    public void TheHallOpensOnItsMainViewAfterTheRoleLogsIn()
    {
        GameHost.EnterHall();
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIHallMainControl/backpackButton [tap]", screen);
        Assert.Contains("/UIRoot/UIHallMainControl/friendButton [tap]", screen);
        Assert.Equal(UIHallManager.ViewType.Default, Hall.currentViewType);
    }

    [Fact]
    public void AMenuButtonOpensItsScreenInPlaceOfTheMainViewAndBackComesBack()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
        Assert.Equal(UIHallManager.ViewType.Friend, Hall.currentViewType);
        Assert.True(Hall.friendMgrControl.controlEnabled);
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIFriendMgrControl/backButton \"Back\" [tap]", screen);
        // Matching the bare control name checks that no element of the main view is left on
        // screen, not just the friend button.
        Assert.DoesNotContain("UIHallMainControl", screen);

        GameHost.Tap("/UIRoot/UIFriendMgrControl/backButton");
        Assert.False(Hall.friendMgrControl.controlEnabled);
        screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIHallMainControl/friendButton [tap]", screen);
        Assert.DoesNotContain("UIFriendMgrControl", screen);
    }

    [Fact]
    public void ClosingTheMailShowsTheMainView()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/mailButton");
        GameHost.Tap("/UIRoot/UIHallMailTabControl/closeButton");
        Assert.True(Hall.mainControl.controlEnabled);
        // Both flags are checked: the mail control must switch off and the main view must switch
        // back on.
        Assert.False(Hall.hallMailTabControl.controlEnabled);
    }

    [Fact]
    public void TheSoulLinkOpensOverTheMainViewAndClosesBackToIt()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/SoulLinkBtn");
        Assert.Contains("/UIRoot/UISoulLinkControl/tabs[0]/label \"Soul link\"", GameHost.Screen());

        GameHost.Tap("/UIRoot/UISoulLinkControl/closeBtn");
        Assert.DoesNotContain("UISoulLinkControl", GameHost.Screen());
        Assert.Contains("/UIRoot/UIHallMainControl/SoulLinkBtn [tap]", GameHost.Screen());
    }

    [Fact]
    public void TheTopBarShowsTheGoldAndDiamondsTheLoginReplyGives()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        // Each reply is registered before the tap that sends its request.
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply.Replace("\"bHasPassNewBieDongeoun\":1", "\"bHasPassNewBieDongeoun\":1,\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwLevel\":12,\"dwMoney\":5000,\"dwDiamond\":100}]}"));
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIHallTopControl/money/valueLabel \"5000\"", screen);
        Assert.Contains("/UIRoot/UIHallTopControl/diamond/valueLabel \"100\"", screen);
    }
}
