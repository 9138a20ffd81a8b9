/*
 * Drives the shop screens through the game host and a scripted game server: the trade shop with
 * its four tabs, buying, refreshing and auto-selling, the top-up panel for diamonds, gold and
 * stamina, and the avatar shop. Each test enters the hall, seeds leader currency or backpack
 * items, and sets a canned JSON reply for each request command before the tap that sends it. It
 * then checks the rendered screen text and the JSON of recorded requests. Message boxes and bubble
 * tips sit under UICommonManager, hence the Box and Tip prefixes; Tip ends in a space because a
 * screen line puts the label's quoted text after its path.
 */
using Assets.Scripts.Common;
using Xunit;

public class ShopTests
{
    private const string TradeShop = "/UIRoot/UITradeShopControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";

    /// <summary>
    /// One regular shop (type 1) whose disappear time lies far ahead; codes 11 and 12 are what buy
    /// requests use to name the goods, and currency types 2 and 1 are diamonds and gold.
    /// </summary>
    private const string TradeData = "{\"stHead\":{\"dwCmd\":\"CSCMD_TRADE_SHOP_DATA_RES\"},\"stBody\":{\"stCSTradeShopDataRes\":{\"iResult\":0,\"astShop\":[" +
        "{\"bShopType\":1,\"ullDisappearTime\":99999999999,\"astGoods\":[" +
        "{\"ullCode\":11,\"bGoodsType\":0,\"dwGoodsID\":1001,\"dwNum\":2,\"dwCost\":30,\"bCurrencyType\":2}," +
        "{\"ullCode\":12,\"bGoodsType\":0,\"dwGoodsID\":1002,\"dwNum\":1,\"dwCost\":500,\"bCurrencyType\":1}]}]}}}";

    /// <summary>
    /// Answers buying code 11: 70 of the currency left, which is 100 − 30 when starting from the
    /// first test's 100 diamonds, and item 1001 ×2 received.
    /// </summary>
    private const string TradeBought = "{\"stHead\":{\"dwCmd\":\"CSCMD_TRADE_SHOP_BUY_RES\"},\"stBody\":{\"stCSTradeShopBuyRes\":" +
        "{\"iResult\":0,\"ullCode\":11,\"dwCurrencyLeft\":70,\"stItem\":{\"dwId\":1001,\"dwNum\":2}}}}";

    /// <summary>From the hall into the trade shop, whose regular shop sells two goods (30 diamonds, 500 gold).</summary>
    private static void OpenTradeShop(int diamonds, int money)
    {
        GameHost.EnterHall();
        // Currency is written straight into the leader manager, so no server reply is needed to
        // set it.
        MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = diamonds;
        MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney = money;
        // The reply must be set before the tap, because opening the shop sends the data request.
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_DATA_REQ", TradeData);
        GameHost.Tap("/UIRoot/UIHallMainControl/tradeShopButton");
    }

    [Fact]
    public void TheTradeShopListsItsGoodsAndBuysOneForDiamondsAfterTheConfirmBox()
    {
        OpenTradeShop(100, 0);
        string screen = GameHost.Screen();
        Assert.Contains(TradeShop + "tabbar/TradeShopTabbarItem/label \"Shop\"", screen);
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/priceLabel \"30\"", screen);
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem#2/priceLabel \"500\"", screen);

        // Selecting a good opens the confirm panel with that good's cost.
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        Assert.Contains(TradeShop + "confirmPanel/costLabel \"30\"", GameHost.Screen());
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        // Diamond goods ask once more through a message box before anything is sent.
        Assert.Contains(Box + "content \"Spend 30 diamonds?\"", GameHost.Screen());
        // Set before the box's confirm, which is the tap that sends the buy request.
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_BUY_REQ", TradeBought);
        GameHost.Tap(Box + "confirmButton");

        // The request carries shop type 1, code 11, currency type 2 and cost 30 of the chosen
        // good.
        Assert.Contains("\"bShopType\":1,\"ullCode\":11,\"bCurrencyType\":2,\"dwCost\":30", GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_BUY_REQ")[0].Json);
        screen = GameHost.Screen();
        Assert.Contains(Tip + "\"Purchase successful.\"", screen);
        // 70 on the label and in the leader manager: the reply's dwCurrencyLeft, which here equals
        // 100 − 30.
        Assert.Contains(TradeShop + "diamondLabel \"70\"", screen);
        Assert.Equal(70, MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
    }

    [Fact]
    public void ASecondTapOnTheChosenItemDeselectsItAndHidesTheConfirmPanel()
    {
        OpenTradeShop(100, 0);
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        // A second tap on the selected good clears the selection, and the confirm panel goes with
        // it.
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        Assert.DoesNotContain(TradeShop + "confirmPanel/confirmButton", GameHost.Screen());
    }

    [Fact]
    public void ConfirmingWhenTheChoiceWasDroppedUnderTheBoxShowsBuyItemErrorAndSendsNothing()
    {
        OpenTradeShop(100, 0);
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        // While the box waits, the server's next package tells a time past the shop's renewal: the
        // shop fetches its new goods, which drops the choice.
        ulong renewal = Singleton<TradeShopDataManager>.GetInstance().GetNextRefreshTime(PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_NORMAL) - HeartBeat.Instance.CurrentServerLocalSec;
        // The pushed package's header time is one second past the refresh, e.g. with 300 seconds
        // left the server time jumps ahead by 301; the body is an empty daily task answer.
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_DAILY_TASK_INFO_RES\",\"ullServerTime\":" + (HeartBeat.Instance.CurrentServerSec + renewal + 1) +
            "},\"stBody\":{\"stCSDailyTaskInfoRes\":{\"iResult\":0,\"astTask\":[],\"awAwardID\":[]}}}");
        // One second of engine time lets the shop notice the passed refresh and fetch its new
        // goods, which drops the choice.
        UnityEngine.Engine.Run(1f);
        GameHost.Settle();
        GameHost.Tap(Box + "confirmButton");
        // The box's confirm then finds no chosen good: a BuyItemError tip and no buy request.
        Assert.Contains(Tip + "\"" + Localization.instance.Get("BuyItemError") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_BUY_REQ"));
    }

    [Fact]
    public void TooFewDiamondsOffersTheDiamondStoreAndTooLittleGoldSaysSoWithoutBuying()
    {
        // 10 diamonds and 100 gold fall short of both goods, 30 diamonds and 500 gold.
        OpenTradeShop(10, 100);
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        // For diamonds the shortage is found only after the box's confirm, and a NoDiamondAndBuy
        // box follows.
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Box + "content \"" + Localization.instance.Get("NoDiamondAndBuy") + "\"", GameHost.Screen());
        GameHost.Tap(Box + "cancelButton");

        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem#2");
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        // For gold the shortage shows as a tip straight from the confirm panel, with no box.
        Assert.Contains(Tip + "\"" + Localization.instance.Get("MoneyNotEnough") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_BUY_REQ"));
    }

    [Fact]
    public void TheRefreshButtonAsksInTheShopsCurrencyAndRenewsTheGoods()
    {
        OpenTradeShop(100, 0);
        GameHost.Tap(TradeShop + "refreshButton");
        // The refresh box names cost 20 in the diamond currency string; 20 is also the drop from
        // 100 to the reply's 80.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("TradeShopRefresh", 20, BaseShopGoods.GetCurrencyString(PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND)) + "\"", GameHost.Screen());
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_REFRESH_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_TRADE_SHOP_REFRESH_RES\"},\"stBody\":{\"stCSTradeShopRefreshRes\":" +
            "{\"iResult\":0,\"dwCurrencyLeft\":80,\"stShop\":{\"bShopType\":1,\"ullDisappearTime\":99999999999,\"dwManualRefreshCount\":1,\"astGoods\":[" +
            "{\"ullCode\":21,\"bGoodsType\":0,\"dwGoodsID\":1001,\"dwNum\":5,\"dwCost\":45,\"bCurrencyType\":2}]}}}}");
        GameHost.Tap(Box + "confirmButton");

        // bRefreshType 2 is the refresh paid in the shop's currency named in the box.
        Assert.Contains("\"bShopType\":1,\"bRefreshType\":2", GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_REFRESH_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/priceLabel \"45\"", screen);
        // The list is replaced rather than merged: the second good is gone.
        Assert.DoesNotContain(TradeShop + "listTransform/TradeShopListItem#2", screen);
        Assert.Contains(TradeShop + "diamondLabel \"80\"", screen);
    }

    /// <summary>
    /// Four shops: type 1 regular, 2 black market, 3 secret, 4 VIP, shown on tabs 1 to 4; only the
    /// black market has a disappear time, filled in by OpenAllShops.
    /// </summary>
    private const string AllShops = "{\"stHead\":{\"dwCmd\":\"CSCMD_TRADE_SHOP_DATA_RES\"},\"stBody\":{\"stCSTradeShopDataRes\":{\"iResult\":0,\"astShop\":[" +
        "{\"bShopType\":1,\"astGoods\":[{\"ullCode\":11,\"dwGoodsID\":1001,\"dwNum\":2,\"dwCost\":30,\"bCurrencyType\":2}]}," +
        "{\"bShopType\":2,\"ullDisappearTime\":BLACK,\"astGoods\":[{\"ullCode\":21,\"dwGoodsID\":2002,\"dwNum\":1,\"dwCost\":80,\"bCurrencyType\":2}]}," +
        "{\"bShopType\":3,\"astGoods\":[{\"ullCode\":31,\"dwGoodsID\":5001,\"dwNum\":1,\"dwCost\":100,\"bCurrencyType\":2}]}," +
        "{\"bShopType\":4,\"astGoods\":[{\"ullCode\":41,\"dwGoodsID\":2001,\"dwNum\":1,\"dwCost\":60,\"bCurrencyType\":2}]}]}}}";

    /// <summary>The trade shop with all four shops; the black market is open for that many seconds more (0: closed).</summary>
    private static void OpenAllShops(ulong blackMarketOpenFor, string loginReply = GameHost.LoginReply)
    {
        GameHost.EnterHall(loginReply);
        // 0 maps to an end time of 1, long past, so the market is closed; otherwise it ends that
        // many seconds after now, e.g. 7230 seconds ahead.
        ulong blackMarketEnd = blackMarketOpenFor == 0 ? 1 : HeartBeat.Instance.CurrentServerSec + blackMarketOpenFor;
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_DATA_REQ", AllShops.Replace("BLACK", blackMarketEnd.ToString()));
        GameHost.Tap("/UIRoot/UIHallMainControl/tradeShopButton");
    }

    [Fact]
    public void AnOpenBlackMarketTabShowsItsGoodsAndTimeLeft()
    {
        OpenAllShops(7230);
        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#2");
        string screen = GameHost.Screen();
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/nameLabel \"Royal Chest\"", screen);
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/priceLabel \"80\"", screen);
        // 7230 seconds is 2 h 0 min 30 s, so only the hours and minutes are checked.
        Assert.Contains(TradeShop + "timeLeftLabel \"02:00:", screen);
    }

    [Fact]
    public void AClosedBlackMarketAVipShopAboveTheVipLevelAndASecretShopWithoutStarsKeepTheShownShop()
    {
        OpenAllShops(0);
        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#2");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("BlackMarketNotOpen") + "\"", GameHost.Screen());

        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#4");
        // The default role is below the VIP level of 3 named in the box, so the VIP tab asks
        // instead of opening.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("VIP_OPEN_TRADE_SHOP", 3, "VIP shop") + "\"", GameHost.Screen());
        GameHost.Tap(Box + "cancelButton");

        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#3");
        UnityEngine.Engine.Run(4f);
        GameHost.Settle();
        // The secret shop's tip comes from the unlock data manager for its unlock ID, not from
        // localization.
        Assert.Contains(Tip + "\"" + Singleton<UnlockDataManager>.GetInstance().GetUnlockTip(PkgCS.UNLOCK_ID_MACRO.UNLOCK_SECRET_SHOP) + "\"", GameHost.Screen());

        // None of the three refused tabs replaced the list: the regular shop's 30 good is still
        // shown.
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/priceLabel \"30\"", GameHost.Screen());
    }

    [Fact]
    public void ARoleOfVipLevelThreeOpensTheVipShop()
    {
        // A login reply with VIP level 3 meets the level the VIP box names.
        OpenAllShops(0, "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1,\"dwVipLevel\":3}}}");
        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#4");
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/priceLabel \"60\"", GameHost.Screen());
    }

    [Fact]
    public void TheSecretShopOpensOnceItsDungeonHasAStar()
    {
        OpenAllShops(0);
        GameServer.Server.SetReply("CSCMD_DUNGEON_AREA_INFO_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DUNGEON_AREA_INFO_RES\"},\"stBody\":{\"stCSDungeonAreaInfoRes\":" +
            "{\"iResult\":0,\"astDungeon\":[{\"wDungeonID\":9101,\"bStar\":2}]}}}");
        // Dungeon 9101 with 2 stars is loaded directly and settled before the tab tap, so the
        // secret shop opens.
        DungeonSerialize.GetSerialize().RequestDugeonAreaInfoData();
        GameHost.Settle();
        GameHost.Tap(TradeShop + "tabbar/TradeShopTabbarItem#3");
        Assert.Contains(TradeShop + "listTransform/TradeShopListItem/nameLabel \"Fusion Recipe\"", GameHost.Screen());
    }

    [Fact]
    public void ReputationOrKungFuCoinsShortOfThePriceSayWhichAndBuyNothing()
    {
        GameHost.EnterHall();
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_DATA_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_TRADE_SHOP_DATA_RES\"},\"stBody\":{\"stCSTradeShopDataRes\":{\"iResult\":0,\"astShop\":[" +
            "{\"bShopType\":1,\"astGoods\":[{\"ullCode\":13,\"dwGoodsID\":3001,\"dwNum\":1,\"dwCost\":200,\"bCurrencyType\":3}," +
            "{\"ullCode\":14,\"dwGoodsID\":7001,\"dwNum\":3,\"dwCost\":40,\"bCurrencyType\":4}]}]}}}");
        GameHost.Tap("/UIRoot/UIHallMainControl/tradeShopButton");
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem");
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("PrestigeShortage") + "\"", GameHost.Screen());
        // Two seconds of engine time pass between the two attempts, before the second tip is
        // checked.
        UnityEngine.Engine.Run(2f);
        GameHost.Tap(TradeShop + "listTransform/TradeShopListItem#2");
        GameHost.Tap(TradeShop + "confirmPanel/confirmButton");
        Assert.Contains(Tip + "\"" + Localization.instance.Get("KungFuCoinShortage") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_BUY_REQ"));
    }

    [Fact]
    public void ARefreshWithTooFewDiamondsOffersTheDiamondStoreAndSendsNoRefresh()
    {
        // 10 diamonds are short of the refresh's 20, found after the box's confirm.
        OpenTradeShop(10, 0);
        GameHost.Tap(TradeShop + "refreshButton");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Box + "content \"" + Localization.instance.Get("NoDiamondAndBuy") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TRADE_SHOP_REFRESH_REQ"));
    }

    [Fact]
    public void OpeningTheShopOffersToSellJunkAndSellsItOnConfirm()
    {
        GameHost.EnterHall();
        // Two item kinds, but only 4001 is offered for sale, for 3 gold; 1001 stays.
        MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(new BaseItem(4001, 3));
        MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(new BaseItem(1001, 2));
        GameServer.Server.SetReply("CSCMD_TRADE_SHOP_DATA_REQ", TradeData);
        GameHost.Tap("/UIRoot/UIHallMainControl/tradeShopButton");
        // The box joins its lines with an escaped \n, which the screen shows as written.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("SellAutoTips") + "\\nFusion Stonex3\\n" + Localization.instance.Get("GetMoney") + "3\"", GameHost.Screen());

        GameServer.Server.SetReply("CSCMD_SELL_ITEM_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SELL_ITEM_RES\"},\"stBody\":{\"stCSSellItemRes\":{\"iResult\":0}}}");
        GameHost.Tap(Box + "confirmButton");
        // The request lists one item kind: 4001 ×3.
        Assert.Contains("\"dwNum\":1,\"astItemList\":[{\"dwId\":4001,\"dwNum\":3}]", GameServer.Server.RequestsOf("CSCMD_SELL_ITEM_REQ")[0].Json);
        Assert.Contains(Tip + "\"" + Localization.instance.Get("SellSuccess") + "\"", GameHost.Screen());
        Assert.Equal(0u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(1001));
    }

    [Fact]
    public void TheCloseButtonGoesBackToTheHall()
    {
        OpenTradeShop(0, 0);
        GameHost.Tap(TradeShop + "closeButton");
        Assert.DoesNotContain(TradeShop, GameHost.Screen());
        Assert.Contains("/UIRoot/UIHallMainControl/tradeShopButton [tap]", GameHost.Screen());
    }
    private const string Charge = "/UIRoot/UIPayChargeControl/";

    /// <summary>
    /// From the hall, a "+" of the top bar opens the top-up panel; the pay info gives one diamond
    /// pack (6 for 60 diamonds) and says the first gold offer was bought once today.
    /// </summary>
    private static void OpenTopUp(string button, int diamonds)
    {
        GameHost.EnterHall();
        MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = diamonds;
        // Cleared so the billing asserts see only this test's requests.
        Billing.BillingService.requests.Clear();
        GameServer.Server.SetReply("CSCMDID_SHOP_BUY_CD_TIME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOP_BUY_CD_TIME_RES\"},\"stBody\":{\"stCSShopBuyCDTimeRes\":" +
            "{\"iResult\":0,\"astShopInfo\":[{\"dwID\":3,\"dwUseTimes\":1},{\"dwID\":4,\"dwUseTimes\":5}],\"astDiamondPurchase\":[{\"dwID\":7,\"szName\":\"Pack\",\"iNum\":60,\"iPrice\":6}]}}}");
        // The button, "diamond" or "money", picks which top-up list the panel opens on.
        GameHost.Tap("/UIRoot/UIHallTopControl/" + button + "/addButton");
    }

    [Fact]
    public void ADiamondPackStaysUnpaidThroughTheBillingUntilItIsPaid()
    {
        OpenTopUp("diamond", 0);
        Assert.Contains(Charge + "list/UIPayChargeItem/nameLabel \"钻石x60\"", GameHost.Screen());
        int bought = 0;
        Singleton<DiamondStoreMgr>.GetInstance().DiamondBoughtEvent += () => bought++;
        try
        {
            GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
            // The first tap only hands name, price and count to billing; while unpaid, no purchase
            // event is raised.
            Assert.Equal(new[] { "Pack 6 60" }, Billing.BillingService.requests);
            Assert.Equal(0, bought);

            Billing.BillingService.SetPaid(true);
            GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
            // Once billing reports paid, the next tap raises the event once.
            Assert.Equal(1, bought);
        }
        finally
        {
            // Reset in finally so later tests start with billing unpaid.
            Billing.BillingService.SetPaid(false);
        }
        // Diamond packs go only through billing, never as a server buy request.
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_BUY_DIAMOND_REQ"));
    }

    [Fact]
    public void GoldIsBoughtWithDiamondsAfterTheConfirmBoxAndItsDailyCountDrops()
    {
        OpenTopUp("money", 100);
        // One use of ID 3 recorded today shows 9 remaining.
        Assert.Contains(Charge + "list/UIPayChargeItem/nameLabel \"Goldx10000，剩余次数9\"", GameHost.Screen());
        GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
        // The box gives 20 diamonds for 10000 gold, with 9 left.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("DiamondBuyItemInfo", 20, "金币", 10000, 9) + "\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_BUY_ITEM_BY_DIAMOND_RES\"},\"stBody\":{\"stCSBuyItemByDiamondRes\":{\"iResult\":0,\"iDiamond\":80}}}");
        GameHost.Tap(Box + "confirmButton");

        // dwBuyID 3 is the chosen offer; dwBuyType 2 marks gold.
        Assert.Contains("\"dwBuyID\":3,\"dwBuyType\":2", GameServer.Server.RequestsOf("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(Box + "content \"" + Localization.instance.Get("BuySuccess") + "\"", screen);
        // After success the remaining count drops to 8 and diamonds become the reply's iDiamond of
        // 80.
        Assert.Contains(Charge + "list/UIPayChargeItem/nameLabel \"Goldx10000，剩余次数8\"", screen);
        Assert.Equal(80, MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
    }

    [Fact]
    public void TheConfirmBoxCoversTheTopBarAndTheTopUpSoItsOkBuysTheGoldChosenNotDiamonds()
    {
        OpenTopUp("money", 100);
        GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
        // While the box is up, neither the top bar nor the panel's close is tappable, so its OK
        // can only act on the gold chosen.
        Assert.False(UIScreenReader.Tap("/UIRoot/UIHallTopControl/diamond/addButton"));
        Assert.False(UIScreenReader.Tap(Charge + "closeButton"));
        GameServer.Server.SetReply("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_BUY_ITEM_BY_DIAMOND_RES\"},\"stBody\":{\"stCSBuyItemByDiamondRes\":{\"iResult\":0,\"iDiamond\":80}}}");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"dwBuyID\":3,\"dwBuyType\":2", GameServer.Server.RequestsOf("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ")[0].Json);
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_BUY_DIAMOND_REQ"));
        Assert.Empty(Billing.BillingService.requests);
    }

    [Fact]
    public void GoldWithItsDailyCountUsedUpOrTooFewDiamondsIsNotBought()
    {
        OpenTopUp("money", 10);
        // The second item is ID 4, used 5 times: a TimeUseOut box replaces the panel.
        GameHost.Tap(Charge + "list/UIPayChargeItem#2/confirmButton");
        Assert.Contains(Box + "content \"" + Localization.instance.Get("TimeUseOut") + "\"", GameHost.Screen());
        Assert.DoesNotContain(Charge, GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");

        GameHost.Tap("/UIRoot/UIHallTopControl/money/addButton");
        GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
        GameHost.Tap(Box + "confirmButton");
        // 10 diamonds are short of gold's 20: the box offers to buy diamonds and no request is
        // sent.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("DiamondShortageIsBuy") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ"));

        // Its OK goes to the diamond store: the panel's diamond packs.
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Charge + "list/UIPayChargeItem/nameLabel \"钻石x60\"", GameHost.Screen());
    }

    [Fact]
    public void WithDiamondTopUpOffTheDiamondStoreStaysShutAndGoldShortOfDiamondsSaysDiamondShortage()
    {
        // Static switch turned off, and restored in finally so other tests see diamond top-up on.
        UIPayShopNotificationConst.isEnableChargeDiamond = false;
        try
        {
            OpenTopUp("money", 10);
            // Asking for the diamond list directly opens nothing.
            Singleton<UIHallManagerRegister>.GetInstance().payChargeControl.Show(UIPayShopNotificationConst.Type.Diamond);
            GameHost.Settle();
            Assert.DoesNotContain(Charge, GameHost.Screen());

            GameHost.Tap("/UIRoot/UIHallTopControl/money/addButton");
            GameHost.Tap(Charge + "list/UIPayChargeItem/confirmButton");
            GameHost.Tap(Box + "confirmButton");
            string screen = GameHost.Screen();
            // With top-up off, the shortage is only a tip and the panel closes.
            Assert.Contains(Tip + "\"" + Localization.instance.Get("DiamondShortage") + "\"", screen);
            Assert.DoesNotContain(Charge, screen);
            Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ"));
        }
        finally
        {
            UIPayShopNotificationConst.isEnableChargeDiamond = true;
        }
    }

    /// <summary>
    /// No screen in the code asks for the stamina offer: the panel's own notification (with the
    /// Heart type) is its only entry, so the test sends it.
    /// </summary>
    [Fact]
    public void StaminaIsBoughtWithDiamondsStraightFromItsConfirmBoxAndThePanelCloses()
    {
        OpenTopUp("money", 100);
        GameHost.Tap(Charge + "closeButton");
        GameServer.Server.SetReply("CSCMDID_SHOP_BUY_CD_TIME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOP_BUY_CD_TIME_RES\"},\"stBody\":{\"stCSShopBuyCDTimeRes\":" +
            "{\"iResult\":0,\"astShopInfo\":[{\"dwID\":5,\"dwUseTimes\":1}]}}}");
        Singleton<UIHallManagerRegister>.GetInstance().payChargeControl.SendNotification("payChargeControlShow", UIPayShopNotificationConst.Type.Heart);
        GameHost.Settle();
        string screen = GameHost.Screen();
        // The box appears at once: 50 diamonds for 60 stamina, 2 left, and no item list is shown.
        Assert.Contains(Box + "content \"" + Localization.instance.Get("DiamondBuyItemInfo", 50, "体力", 60, 2) + "\"", screen);
        Assert.DoesNotContain(Charge + "list/", screen);

        GameServer.Server.SetReply("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_BUY_ITEM_BY_DIAMOND_RES\"},\"stBody\":{\"stCSBuyItemByDiamondRes\":{\"iResult\":0,\"iDiamond\":50}}}");
        GameHost.Tap(Box + "confirmButton");
        // dwBuyType 1 marks stamina for offer 5.
        Assert.Contains("\"dwBuyID\":5,\"dwBuyType\":1", GameServer.Server.RequestsOf("CS_CMD_BUY_ITEM_BY_DIAMOND_REQ")[0].Json);
        screen = GameHost.Screen();
        Assert.Contains(Box + "content \"" + Localization.instance.Get("BuySuccess") + "\"", screen);
        Assert.DoesNotContain(Charge, screen);
        Assert.Equal(50, MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
        // Diamonds are the reply's 50; the use count is 2, the one recorded plus this purchase.
        Assert.Equal(2u, Singleton<PayShopDataManager>.GetInstance().GetBuyUseTime(5));
    }

    [Fact]
    public void TheTopUpCloseButtonClosesThePanel()
    {
        OpenTopUp("diamond", 0);
        GameHost.Tap(Charge + "closeButton");
        Assert.DoesNotContain(Charge, GameHost.Screen());
    }

    private const string AvatarShop = "/UIRoot/UIHallAvatarShopControl/";

    [Fact]
    public void TheAvatarShopOpensOnItsSlotTabsAsksForTheCellCountAndClosesBackToTheHall()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/avatarShopButton");
        Assert.Contains(AvatarShop + "UIAvatarShopPanel(Clone)/tabBar/UIChooseRoleCustomTabBarItem [tap]", GameHost.Screen());
        // Opening the avatar shop asks for the role's cell count with role ID 42.
        Assert.Contains("\"ullRoleID\":42", GameServer.Server.RequestsOf("CSCMDID_ROLE_REFRESH_AVATAR_CELL_CNT_REQ")[0].Json);

        GameHost.Tap(AvatarShop + "closeButton");
        // Closing leaves no avatar shop on screen, and the hall button is tappable again.
        Assert.DoesNotContain(AvatarShop, GameHost.Screen());
        Assert.Contains("/UIRoot/UIHallMainControl/avatarShopButton [tap]", GameHost.Screen());
    }
}
