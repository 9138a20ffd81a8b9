/*
 * Drives the lottery screen from the hall through the test host and a scripted game server. Each
 * test sets gold and diamonds, registers canned server replies, taps UI paths, then checks the
 * screen text and the JSON of the requests the client sent. OpenLottery registers the shop info
 * reply before its taps, and Wins registers the draw reply, so each must run before the tap that
 * sends the matching request. The box named by Silver uses the left panel and prices draws in
 * gold; the one named by Gold uses the right panel and prices them in diamonds.
 */
using Assets.Scripts.Common;
using Xunit;

/// <summary>The lottery boxes, reached by the hall's lottery button and a touch on a 3D box.</summary>
public class LotteryTests
{
    /// <summary>
    /// Path prefixes the screen assertions are built from; Tip ends in a space so a quoted message
    /// can be appended to it directly.
    /// </summary>
    private const string PayShop = "/UIRoot/UIPayShopControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";
    /// <summary>
    /// Object names of the two boxes under /shopscale/, joined to that prefix whenever a box is
    /// touched.
    /// </summary>
    private const string Silver = "Mofang_1";
    private const string Gold = "Mofang_2";

    /// <summary>
    /// From the hall into the lottery with that gold and diamonds (each box has `given` gifted
    /// draws), then a touch on the box (null: none).
    /// </summary>
    private static void OpenLottery(int diamonds, int money, string box, int given = 0)
    {
        GameHost.EnterHall();
        // Balances are written straight onto the leader singleton after entering the hall, and
        // these are the values the shortage test sees the draw buttons refuse.
        MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = diamonds;
        MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney = money;
        // Both box IDs, 1 and 2, get the same dwGivenCount, so given = 1 gives each box one gifted
        // draw; the reply is set before the lottery button tap.
        GameServer.Server.SetReply("CSCMDID_SHOP_BUY_CD_TIME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOP_BUY_CD_TIME_RES\"},\"stBody\":{\"stCSShopBuyCDTimeRes\":" +
            "{\"iResult\":0,\"astShopInfo\":[{\"dwID\":1,\"dwGivenCount\":" + given + "},{\"dwID\":2,\"dwGivenCount\":" + given + "}]}}}");
        GameHost.Tap("/UIRoot/UIHallMainControl/LotteryBtn/button");
        // With null no box is touched, leaving neither draw panel on screen, which the first test
        // relies on.
        if (box != null)
        {
            GameHost.Tap("/shopscale/" + box);
        }
    }

    /// <summary>The server answers draws with that many items (Iron Sword Fragments, 1, 2 ... of them).</summary>
    private static void Wins(int count)
    {
        // Joins the award entries with commas, the first without one: Wins(2) gives two items with
        // dwNum 1 and 2, and Wins(0) an empty array, which the nothing-won test uses.
        string awards = "";
        for (int i = 0; i < count; i++)
        {
            awards += (i == 0 ? "" : ",") + "{\"wType\":2,\"stGoodsInfo\":{\"stItem\":{\"dwId\":1001,\"dwNum\":" + (i + 1) + "}}}";
        }
        // Only one reply is set, yet the once-more test makes two draws after a single Wins call
        // and both are answered.
        GameServer.Server.SetReply("CSCMDID_SHOPBUYREQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOPBUYRES\"},\"stBody\":{\"stCSBoxPurchaseRes\":{\"iResult\":0,\"astAwardList\":[" + awards + "]}}}");
    }

    [Fact]
    public void TouchingABoxShowsItsDrawsAndTouchingTheOtherSwitchesToIt()
    {
        OpenLottery(0, 0, null);
        // Opening the lottery without touching a box shows neither side's panel.
        Assert.DoesNotContain(PayShop + "leftLottery", GameHost.Screen());
        Assert.DoesNotContain(PayShop + "rightLottery", GameHost.Screen());

        GameHost.Tap("/shopscale/" + Silver);
        string screen = GameHost.Screen();
        Assert.Contains(PayShop + "leftLottery/onceCost \"10000\"", screen);
        Assert.Contains(PayShop + "leftLottery/duplicateCost \"90000\"", screen);
        // Opening and the first box touch together send just one shop info request.
        Assert.Single(GameServer.Server.RequestsOf("CSCMDID_SHOP_BUY_CD_TIME_REQ"));

        GameHost.Tap("/shopscale/" + Gold);
        screen = GameHost.Screen();
        Assert.Contains(PayShop + "rightLottery/onceCost \"280\"", screen);
        // Touching the other box replaces the left panel rather than showing both.
        Assert.DoesNotContain(PayShop + "leftLottery", screen);
    }

    [Fact]
    public void APaidSilverDrawWithEnoughGoldSendsTheDrawAsPaid()
    {
        OpenLottery(0, 20000, Silver);
        Wins(1);
        GameHost.Tap(PayShop + "leftLottery/lotteryButton");
        // The paid draw names box ID 1 with flag 0; the gifted draw test expects flag 2 on box 2
        // instead.
        Assert.Contains("\"dwBoxPurchaseID\":1,\"chBounsAndFreeFlag\":0", GameServer.Server.RequestsOf("CSCMDID_SHOPBUYREQ")[0].Json);

        // The box flies and opens, the award view shows what was won and the screen is free again.
        string screen = GameHost.Screen();
        Assert.Contains(PayShop + "award/item/nameLabel \"Iron Sword Fragment\"", screen);
        Assert.Contains(PayShop + "award/costCnt \"10000\"", screen);
        Assert.Contains(PayShop + "award/confirmButton [tap]", screen);
        // No screen lock is left once the award view is up.
        Assert.DoesNotContain("UIScreenLockControl", screen);

        // Confirm sends the box back and returns to the hall.
        GameHost.Tap(PayShop + "award/confirmButton");
        // Confirming removes the whole pay shop and leaves the hall's lottery button tappable
        // again.
        Assert.DoesNotContain(PayShop, GameHost.Screen());
        Assert.Contains("/UIRoot/UIHallMainControl/LotteryBtn/button [tap]", GameHost.Screen());
    }

    [Fact]
    public void AGiftedDrawTakesTheFreeButtonAndIsSentAsGiven()
    {
        OpenLottery(0, 0, Gold, 1);
        // With one gifted draw the price label reads Gifted draw in place of 280.
        Assert.Contains(PayShop + "rightLottery/onceCost \"Gifted draw\"", GameHost.Screen());
        Wins(1);
        GameHost.Tap(PayShop + "rightLottery/freeLotteryButton");
        Assert.Contains("\"dwBoxPurchaseID\":2,\"chBounsAndFreeFlag\":2", GameServer.Server.RequestsOf("CSCMDID_SHOPBUYREQ")[0].Json);
        Assert.Contains(PayShop + "award/item/nameLabel \"Iron Sword Fragment\"", GameHost.Screen());
        // The diamond box offers its own draw-again button.
        Assert.Contains(PayShop + "award/onceMoreDiamondButton [tap]", GameHost.Screen());
    }

    [Fact]
    public void ATenDrawShowsEveryAwardInTheTenView()
    {
        OpenLottery(0, 100000, Silver);
        Wins(10);
        GameHost.Tap(PayShop + "leftLottery/lotteryDuplicateButton");
        string screen = GameHost.Screen();
        // A ten draw is a single request whose ten awards fill itemList[0] to itemList[9], and its
        // cost matches the 90000 the panel showed.
        Assert.Single(GameServer.Server.RequestsOf("CSCMDID_SHOPBUYREQ"));
        Assert.Contains(PayShop + "duplicateAward/costCnt \"90000\"", screen);
        for (int i = 0; i < 10; i++)
        {
            Assert.Contains(PayShop + "duplicateAward/itemList[" + i + "]/nameLabel \"Iron Sword Fragment\"", screen);
        }
        Assert.DoesNotContain("UIScreenLockControl", screen);
        GameHost.Tap(PayShop + "duplicateAward/confirmButton");
        Assert.DoesNotContain(PayShop, GameHost.Screen());
    }

    [Fact]
    public void OnceMoreDrawsAgainFromTheAwardView()
    {
        OpenLottery(0, 20000, Silver);
        Wins(1);
        GameHost.Tap(PayShop + "leftLottery/lotteryButton");
        // The award view's once more button sends a second draw, and the award view stays up with
        // nothing locked.
        GameHost.Tap(PayShop + "award/onceMoreButton");
        Assert.Equal(2, GameServer.Server.RequestsOf("CSCMDID_SHOPBUYREQ").Count);
        Assert.Contains(PayShop + "award/confirmButton [tap]", GameHost.Screen());
        Assert.DoesNotContain("UIScreenLockControl", GameHost.Screen());
    }

    [Fact]
    public void ADrawThatWinsNothingSaysSoInsteadOfTheAwardView()
    {
        OpenLottery(0, 20000, Silver);
        Wins(0);
        GameHost.Tap(PayShop + "leftLottery/lotteryButton");
        string screen = GameHost.Screen();
        // An empty award list gives a message box and no award view.
        Assert.Contains(Box + "content \"Nothing was won this time.\"", screen);
        Assert.DoesNotContain(PayShop + "award/", screen);
    }

    [Fact]
    public void APaidDrawWithTooLittleGoldOrTooFewDiamondsShowsTheShortageAndSendsNoDraw()
    {
        // Each balance is one short of its box's price, 9999 against 10000 gold and 279 against
        // 280 diamonds, so both boxes refuse.
        OpenLottery(279, 9999, Silver);
        GameHost.Tap(PayShop + "leftLottery/lotteryButton");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("MoneyShortage") + "\"", GameHost.Screen());
        GameHost.Tap("/shopscale/" + Gold);
        GameHost.Tap(PayShop + "rightLottery/lotteryButton");
        // The diamond shortage comes as a message box, unlike the gold shortage's bubble tip;
        // after confirming it the ten-draw button is tried as well.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("DiamondShortageIsBuy") + "\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        GameHost.Tap(PayShop + "rightLottery/lotteryDuplicateButton");
        // None of the three refused taps sent a draw request.
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_SHOPBUYREQ"));
    }

    /// <summary>
    /// Two result codes have messages of their own, and 99 gets the general failure text.
    /// </summary>
    [Theory]
    [InlineData(10674, "The free draw is not ready yet.")]
    [InlineData(10675, "No free draws are left today.")]
    [InlineData(99, "The draw failed. Please try again.")]
    public void ADrawTheServerRefusesSaysWhy(int code, string message)
    {
        OpenLottery(0, 20000, Silver);
        // The refusal reply carries only a result code and no award list.
        GameServer.Server.SetReply("CSCMDID_SHOPBUYREQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOPBUYRES\"},\"stBody\":{\"stCSBoxPurchaseRes\":{\"iResult\":" + code + "}}}");
        GameHost.Tap(PayShop + "leftLottery/lotteryButton");
        string screen = GameHost.Screen();
        Assert.Contains(Box + "content \"" + message + "\"", screen);
        Assert.DoesNotContain(PayShop + "award/", screen);
        Assert.DoesNotContain("UIScreenLockControl", screen);
    }

    [Fact]
    public void TheCloseButtonGoesBackToTheHall()
    {
        OpenLottery(0, 0, Silver);
        // The close button leaves the lottery just as confirming an award does.
        GameHost.Tap(PayShop + "closeButton");
        Assert.DoesNotContain(PayShop, GameHost.Screen());
        Assert.Contains("/UIRoot/UIHallMainControl/LotteryBtn/button [tap]", GameHost.Screen());
    }
}
