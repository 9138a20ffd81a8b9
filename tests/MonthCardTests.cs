/*
 * Checks the month card activity opened from the hall's activity button. OpenMonthCard scripts the
 * activity list and a three-card detail reply, then tests read each card row, claim a day's
 * diamonds, or start a purchase through the diamond store. Card builds one detail entry with a
 * fixed config of 100 diamonds a day, price 30 and rebuy time 5, varying only the ID, name, rest
 * days, claim flag and buy time. Rows after the first are told apart on screen by #2 and #3 after
 * the row path.
 */
using Assets.Scripts.Common;
using Xunit;

public class MonthCardTests
{
    private const string Panel = "/UIRoot/UIActivityControl/contentRoot/UIActivityPanelMonthCard/mList/";
    private const string Row = Panel + "ActivityMonthCardItem";

    /// <summary>
    /// One activity, ID 77 of type 1, which the detail request must name.
    /// </summary>
    private const string ActivityList = "{\"stHead\":{\"dwCmd\":\"CSCMD_ACTIVITY_LIST_RES\"},\"stBody\":{\"stCSActivityListRes\":{\"iResult\":0,\"astActivityList\":[" +
        "{\"stHydraActivityData\":{\"dwActID\":77,\"dwActType\":1,\"szActName\":\"Month card\"}}]}}}";

    private static string Card(uint id, string name, uint restDays, int flag, ulong buyTime)
    {
        // szGetDesc holds a {0} slot filled with the rest days, so 12 reads 12 days left.
        return "{\"stMonthCardConf\":{\"dwID\":" + id + ",\"szProductName\":\"" + name + "\",\"iDiamondPresentNum\":100,\"szGetDesc\":\"{0} days left\"," +
            "\"iPrice\":30,\"iRebuyTime\":5,\"iRefreshTime\":0},\"dwRestDays\":" + restDays + ",\"chTodayGetFlag\":" + flag + ",\"ullBuyTime\":" + buyTime + "}";
    }

    /// <summary>
    /// From the hall's activity button into the activities window, whose month card holds three
    /// cards: one running (12 days left, today unclaimed), one bought but at the rebuy threshold
    /// (3 days left, claimed today), one never bought.
    /// </summary>
    private static void OpenMonthCard()
    {
        GameHost.EnterHall();
        GameServer.Server.SetReply("CSCMD_ACTIVITY_LIST_REQ", ActivityList);
        // Against the rebuy time of 5, Gold has 12 days and Silver 3; Bronze has 0 days and buy
        // time 0. The order here sets the rows, #2 and #3.
        GameServer.Server.SetReply("CS_CMD_CS_MONTHCARD_DETAIL_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_CS_MONTHCARD_DETAIL_RES\"},\"stBody\":{\"stCSMonthCardDetailRes\":" +
            "{\"iMonthCardNum\":3,\"astMonthCardDetailList\":[" + Card(1, "Gold card", 12, 0, 1000) + "," + Card(2, "Silver card", 3, 1, 1000) + "," +
            Card(3, "Bronze card", 0, 0, 0) + "]}}}");
        GameHost.Tap("/UIRoot/UIHallMainControl/activityButton");
    }

    [Fact]
    public void TheActivityButtonListsTheMonthCardAndShowsEachCardRunningOrForSale()
    {
        OpenMonthCard();
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIActivityControl/activityList/UIActivityBtn/nameLabel \"Month card\"", screen);
        Assert.Contains("\"dwActID\":77", GameServer.Server.RequestsOf("CS_CMD_CS_MONTHCARD_DETAIL_REQ")[0].Json);
        Assert.Contains(Row + "/mLabelItemTitle \"Gold card\"", screen);
        Assert.Contains(Row + "/mObjRestore/leftDay \"12 days left\"", screen);
        Assert.Contains(Row + "/mObjRestore/restoreNum \"100 diamonds a day\"", screen);
        Assert.DoesNotContain(Row + "/mObjBuy/", screen);
        // At the rebuy threshold and never bought, a card is offered for sale again.
        Assert.Contains(Row + "#2/mLabelItemTitle \"Silver card\"", screen);
        Assert.Contains(Row + "#2/mObjBuy/buyButton", screen);
        Assert.DoesNotContain(Row + "#2/mObjRestore/", screen);
        Assert.Contains(Row + "#3/mObjBuy/buyButton", screen);
        // Gold's unclaimed day, flag 0, lets the activity report an award to take.
        Assert.True(ActivityManager.Instance.activityList[0].logic.IsCanGetAward());
    }

    [Fact]
    public void ClaimingTodaysDiamondsAsksForThatCardAndMarksItClaimed()
    {
        OpenMonthCard();
        UIActivityBtn button = ActivityManager.Instance.activityList[0].ui.btn;
        // The red point is up before claiming.
        Assert.True(button.redPoint.activeSelf);
        GameServer.Server.SetReply("CS_CMD_CS_MONTHCARD_GETPRESENT_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_CS_MONTHCARD_GETPRESENT_RES\"},\"stBody\":{\"stCSMonthCardGetPresentRes\":" +
            "{\"dwId\":1,\"iAwardNum\":0,\"astAwardList\":[]}}}");
        GameHost.Tap(Row + "/mObjRestore/getButton");
        // The claim names card 1 even with an empty award list; afterwards nothing is claimable,
        // the red point is off and the screen is unlocked.
        Assert.Contains("\"dwId\":1", GameServer.Server.RequestsOf("CS_CMD_CS_MONTHCARD_GETPRESENT_REQ")[0].Json);
        Assert.False(ActivityManager.Instance.activityList[0].logic.IsCanGetAward());
        Assert.False(button.redPoint.activeSelf);
        Assert.False(MonoSingleton<UICommonManager>.GetInstance().screenLockControl.isLocked);
    }

    [Fact]
    public void BuyingACardOpensTheDiamondStoreWhoseBillingStaysUnpaidAndAddsNoCard()
    {
        OpenMonthCard();
        // Cleared first so the check sees only this test's billing request.
        Billing.BillingService.requests.Clear();
        GameServer.Server.SetReply("CSCMDID_SHOP_BUY_CD_TIME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_SHOP_BUY_CD_TIME_RES\"},\"stBody\":{\"stCSShopBuyCDTimeRes\":" +
            "{\"iResult\":0,\"astShopInfo\":[],\"astDiamondPurchase\":[{\"dwID\":7,\"szName\":\"Pack\",\"iNum\":60,\"iPrice\":6}]}}}");
        GameHost.Tap(Row + "#2/mObjBuy/buyButton");
        GameHost.Tap("/UIRoot/UIPayChargeControl/list/UIPayChargeItem/confirmButton");
        // The billing entry lists the pack's szName, iPrice and iNum in that order.
        Assert.Equal(new[] { "Pack 6 60" }, Billing.BillingService.requests);
        // Unpaid, the purchase never finishes: the cards are not asked for again and stay as they were.
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_CS_MONTHCARD_DETAIL_REQ"));
        // No diamond purchase reaches the game server while billing stays unpaid.
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_BUY_DIAMOND_REQ"));
        Assert.Contains(Row + "#2/mObjBuy/buyButton", GameHost.Screen());
        // No fourth card row appears.
        Assert.DoesNotContain(Row + "#4", GameHost.Screen());
    }
}
