/*
 * Provides the shared path from startup to the guild map used by all three test classes, and tests
 * the guild shop and auction. Reply wraps a body in the envelope the scripted server returns.
 * EnterGuildMap starts the host, signs in and registers default replies for role choice, login,
 * guild membership, guild brief info and scene entry. Callers can add replies before login
 * (setReplies) and act after choosing the role (inHall), before the map is entered. Shop tests
 * open the shop control directly with ShopData, then drive purchase, restock and bidding, checking
 * the message boxes, the tips and which requests were recorded.
 */
using Assets.Scripts.Common;
using Xunit;

public class GuildShopTests
{
    internal static string Reply(string res, string body, string json)
    {
        // For example, Reply("X_RES", "stBody1", "{}") yields
        // {"stHead":{"dwCmd":"X_RES"},"stBody":{"stBody1":{}}}. The json is inserted as is, so it
        // must already be valid JSON.
        return "{\"stHead\":{\"dwCmd\":\"" + res + "\"},\"stBody\":{\"" + body + "\":" + json + "}}";
    }

    /// <summary>
    /// From the start to the guild map, Alice being a member of guild 7 (level 2, auction open, the
    /// guild money given). The hall's guild screens have no prefab on this branch yet, so the map is
    /// entered with the call their enter button makes (CheckMemberInfoBeforeEnterMap).
    /// </summary>
    internal static void EnterGuildMap(int guildMoney, System.Action setReplies = null, System.Action inHall = null)
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        // bStatus 2 with GUID 7 makes the role a member of guild 7; dwContribution 500 is the
        // contribution the hand-in screen shows.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BELONG_INFO_REQ", Reply("CS_CMD_FAMILY_BELONG_INFO_RES", "stCSFamilyBelongInfoRes", "{\"bStatus\":2,\"ullFamilyGUID\":7,\"dwContribution\":500}"));
        // guildMoney goes into iMoney; the debt tests pass -1. bIsOpenBackPat 1 makes the auction
        // tab available.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", Reply("CS_CMD_FAMILY_BRIEF_INFO_RES", "stCSFamilyBriefInfoRes", "{\"ullFamilyGUID\":7,\"dwLevel\":2,\"iMoney\":" + guildMoney + ",\"bIsOpenBackPat\":1}"));
        GameServer.Server.SetReply("CS_CMD_FAMILY_ENTER_SCENE_REQ", Reply("CS_CMD_FAMILY_ENTER_SCENE_RSP", "stCsFamilyEnterSceneRsp", "{\"bSuccess\":0}"));
        // setReplies runs after the defaults above, so it can set other replies for the same
        // commands before login sends them.
        if (setReplies != null)
        {
            setReplies();
        }
        // These two taps log in and choose the role, which sends the requests answered above.
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        if (inHall != null)
        {
            inHall();
        }
        // Map entry comes only after login and the optional inHall step.
        MonoSingleton<FamilyMapManager>.GetInstance().CheckMemberInfoBeforeEnterMap();
        GameHost.Settle();
    }

    /// <summary>
    /// Two goods: slot 11 (item 2001, cost 100) and slot 12 (item 3001, cost 40). dwMaxRefreshCount
    /// is 3 and a restock costs 50; refreshCount 3 therefore leaves no restock.
    /// </summary>
    private static string ShopData(int refreshCount, int points) => "{\"dwHelpGong\":" + points + ",\"ullAutoRefreshTime\":4000000000,\"dwRefreshCount\":" + refreshCount + ",\"dwMaxRefreshCount\":3,\"dwRefreshNeedHelpGong\":50,\"astItem\":[" +
        "{\"dwCode\":11,\"dwGoodsType\":1,\"dwGoodsID\":2001,\"dwGoodsNum\":1,\"dwCost\":100,\"bItemType\":0}," +
        "{\"dwCode\":12,\"dwGoodsType\":1,\"dwGoodsID\":3001,\"dwGoodsNum\":2,\"dwCost\":40,\"bItemType\":0}]}";

    /// <summary>Opens the shop as the shop NPC's handler does (the map's main screen has no prefab yet).</summary>
    private static void OpenShop(int refreshCount = 1, int points = 300)
    {
        GameServer.Server.SetReply("CS_CMD_FAMILY_SHOP_DATA_REQ", Reply("CS_CMD_FAMILY_SHOP_DATA_RES", "stCSFamilyShopDataRes", ShopData(refreshCount, points)));
        // The shop control is enabled and the main control hidden, as the shop NPC's handler does.
        MonoSingleton<UIFamilyManager>.GetInstance().myFamilyShopControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        GameHost.Settle();
    }

    private const string Shop = "/UIRoot/UIFamilyShopControl/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";

    [Fact]
    public void BuyingAnItemWithContributionPointsSendsTheSlotAndCount()
    {
        EnterGuildMap(1000);
        OpenShop();
        // Every shop test taps switchTalk before it reaches the goods list.
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "listTransform/FamilyShopListItem#2");
        GameHost.Tap(Shop + "confirmPanel/confirmButton");
        Assert.Contains(Box + "content \"Pay 40 contribution for Leader EXP Potion x1?\"", GameHost.Screen());
        // The reply's dwHelpGong of 260 is the 300 points less the 40 cost.
        GameServer.Server.SetReply("CS_CMD_FAMILY_SHOP_BUY_REQ", Reply("CS_CMD_FAMILY_SHOP_BUY_RES", "stCSFamilyShopBuyRes", "{\"ullCode\":12,\"dwHelpGong\":260}"));
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("/UIBubbleLoopTipsControl/tipsLabel \"Purchase successful.\"", GameHost.Screen());
        // The buy request carries the slot code, 12, rather than the item ID, plus the count.
        Assert.Contains("\"ullCode\":12,\"dwNum\":1", GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_BUY_REQ")[0].Json);
        Assert.Contains(Shop + "helpGongLabel \"260\"", GameHost.Screen());
    }

    [Fact]
    public void BuyingIsRefusedWhenPointsAreShortOrTheGuildIsInDebt()
    {
        EnterGuildMap(1000);
        OpenShop(1, 70);
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "listTransform/FamilyShopListItem#2");
        // The count input clamps typed values to 1..2: 9 becomes 2, -3 becomes 1, and 10000000000,
        // which is beyond int range, also becomes 2.
        Assert.True(UIScreenReader.Type(Shop + "confirmPanel/buyNumInput", "9"));
        GameHost.Settle();
        Assert.Contains(Shop + "confirmPanel/buyNumInput [input] \"2\"", GameHost.Screen());
        Assert.True(UIScreenReader.Type(Shop + "confirmPanel/buyNumInput", "-3"));
        GameHost.Settle();
        Assert.Contains(Shop + "confirmPanel/buyNumInput [input] \"1\"", GameHost.Screen());
        Assert.True(UIScreenReader.Type(Shop + "confirmPanel/buyNumInput", "10000000000"));
        GameHost.Settle();
        Assert.Contains(Shop + "confirmPanel/buyNumInput [input] \"2\"", GameHost.Screen());
        GameHost.Tap(Shop + "confirmPanel/addBtn");
        // Tapping + when already at the top shows the long-press prompt tip.
        Assert.Contains("tipsLabel \"" + Localization.instance.Get("FIRST_CLICK_LONG_PRESS_PROMPT") + "\"", GameHost.Screen());
        GameHost.Tap(Shop + "confirmPanel/confirmButton");
        // A count of 2 at 40 each costs 80, more than the 70 held, so the purchase is refused
        // locally and no request is sent.
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Box + "content \"You do not have enough contribution.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_BUY_REQ"));

        // The host restarts with guild money -1; the shop then refuses purchases with the debt
        // tip.
        EnterGuildMap(-1);
        OpenShop();
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "listTransform/FamilyShopListItem");
        GameHost.Tap(Shop + "confirmPanel/confirmButton");
        Assert.Contains("tipsLabel \"The guild is in debt; the shop is closed until its money is back above zero.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_BUY_REQ"));
    }

    [Fact]
    public void RestockingAsksForThePointsThenSendsTheRequest()
    {
        EnterGuildMap(1000);
        OpenShop();
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "refreshButton");
        Assert.Contains(Box + "content \"Restock the shop for 50 contribution?\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        // One of three restocks used and 300 ≥ 50 points, so the restock is confirmed and sent
        // with the FAMILY_SHOP_REFRESH_BY_ITEM type.
        Assert.Contains("\"bRefreshType\":" + (int)PkgCS.FAMILY_SHOP_REFRESH_TYPE_MACRO.FAMILY_SHOP_REFRESH_BY_ITEM, GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_REFRESH_REQ")[0].Json);
    }

    [Fact]
    public void RestockingIsRefusedWhenNoneAreLeft()
    {
        EnterGuildMap(1000);
        // A refreshCount of 3 equals the maximum of 3, so the tip appears and no request is sent.
        OpenShop(3);
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "refreshButton");
        Assert.Contains("tipsLabel \"No restocks left today.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_REFRESH_REQ"));
    }

    /// <summary>
    /// Two auction lots: code 21 (item 2001 x1, price 60) and code 22 (item 4001 x3, price 30, base
    /// 20).
    /// </summary>
    private const string Lots = "{\"bIsOpen\":1,\"bState\":1,\"ullEndTime\":4000000000,\"ullAccountTime\":4000003600,\"dwHelpGong\":300,\"astItem\":[" +
        "{\"ullCode\":21,\"dwGoodsType\":1,\"dwGoodsID\":2001,\"dwGoodsNum\":1,\"dwCost\":60,\"dwBasePrice\":50,\"bGivePriceType\":4,\"dwPriceCoe\":10,\"dwPriceNum\":60}," +
        "{\"ullCode\":22,\"dwGoodsType\":1,\"dwGoodsID\":4001,\"dwGoodsNum\":3,\"dwCost\":30,\"dwBasePrice\":20,\"bGivePriceType\":4,\"dwPriceCoe\":10,\"dwPriceNum\":30}]}";

    [Fact]
    public void BiddingInTheAuctionNeedsAPriceAndSendsIt()
    {
        EnterGuildMap(1000);
        OpenShop();
        GameHost.Tap(Shop + "switchTalk");
        GameServer.Server.SetReply("CS_CMD_FAMILY_BACKPAT_DATA_REQ", Reply("CS_CMD_FAMILY_BACKPAT_DATA_RES", "stCSFamilyBackpatDataRes", Lots));
        GameHost.Tap(Shop + "tabbar/FamilyShopTabbarItem#2");
        GameHost.Tap(Shop + "listTransform/FamilyBackPatShopListItem#2");
        GameHost.Tap(Shop + "backpatPanel/confirmButton");
        // Confirming with an empty bid only prompts for a price and sends nothing.
        Assert.Contains(Box + "content \"Enter your bid.\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_BACKPAT_REQ"));

        // A bid of 35 on lot 22, the second row.
        Assert.True(UIScreenReader.Type(Shop + "backpatPanel/myGivePrice", "35"));
        GameHost.Tap(Shop + "backpatPanel/confirmButton");
        Assert.Contains(Box + "content \"Bid 35 contribution for Fusion Stone x3?\"", GameHost.Screen());
        // The reply's dwCurrencyLeft of 265 is the 300 points less the 35 bid, and the shop label
        // shows it.
        GameServer.Server.SetReply("CS_CMD_FAMILY_BACKPAT_REQ", Reply("CS_CMD_FAMILY_BACKPAT_RES", "stCSFamilyBackpatRes", "{\"dwPrice\":35,\"dwCurrencyLeft\":265}"));
        GameHost.Tap(Box + "confirmButton");
        // The bid request carries the lot code 22, its goods count 3 and the price typed.
        Assert.Contains("\"ullCode\":22,\"dwNum\":3,\"dwPrice\":35", GameServer.Server.RequestsOf("CS_CMD_FAMILY_BACKPAT_REQ")[0].Json);
        Assert.Contains(Shop + "listTransform/FamilyBackPatShopListItem#2/backPatLabelNum \"1\"", GameHost.Screen());
        Assert.Contains(Shop + "helpGongLabel \"265\"", GameHost.Screen());
    }

    [Fact]
    public void BiddingWhileTheGuildIsInDebtIsRefused()
    {
        // With guild money -1 the bid is refused with the debt tip, even though a price was
        // entered.
        EnterGuildMap(-1);
        OpenShop();
        GameHost.Tap(Shop + "switchTalk");
        GameServer.Server.SetReply("CS_CMD_FAMILY_BACKPAT_DATA_REQ", Reply("CS_CMD_FAMILY_BACKPAT_DATA_RES", "stCSFamilyBackpatDataRes", Lots));
        GameHost.Tap(Shop + "tabbar/FamilyShopTabbarItem#2");
        GameHost.Tap(Shop + "listTransform/FamilyBackPatShopListItem");
        Assert.True(UIScreenReader.Type(Shop + "backpatPanel/myGivePrice", "70"));
        GameHost.Tap(Shop + "backpatPanel/confirmButton");
        Assert.Contains("tipsLabel \"The guild is in debt; bidding is closed until its money is back above zero.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_BACKPAT_REQ"));
    }

    [Fact]
    public void RestockingWithoutThePointsSaysHowManyAreNeeded()
    {
        EnterGuildMap(1000);
        // 20 points is below the restock cost of 50, so the tip names the 50 needed.
        OpenShop(1, 20);
        GameHost.Tap(Shop + "switchTalk");
        GameHost.Tap(Shop + "refreshButton");
        Assert.Contains("\"You need 50 contribution.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_SHOP_REFRESH_REQ"));
    }

    [Fact]
    public void TheRulesFollowTheTabAndClosingGoesBackToTheMap()
    {
        EnterGuildMap(1000);
        OpenShop();
        GameHost.Tap(Shop + "switchTalk");
        // The rules text follows the active tab: FAMILY_SHOP_DETAIL for the shop and
        // FAMILY_ACUTION_DETAIL for the auction.
        GameHost.Tap(Shop + "btnDetail");
        Assert.Contains("UICommonRuleControl/contentLabel \"" + Localization.instance.Get("FAMILY_SHOP_DETAIL") + "\"", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UICommonRuleControl/closeButton");
        GameServer.Server.SetReply("CS_CMD_FAMILY_BACKPAT_DATA_REQ", Reply("CS_CMD_FAMILY_BACKPAT_DATA_RES", "stCSFamilyBackpatDataRes", Lots));
        GameHost.Tap(Shop + "tabbar/FamilyShopTabbarItem#2");
        GameHost.Tap(Shop + "btnDetail");
        Assert.Contains("UICommonRuleControl/contentLabel \"" + Localization.instance.Get("FAMILY_ACUTION_DETAIL") + "\"", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UICommonRuleControl/closeButton");
        // Closing the shop removes it from the screen and brings back the map's main control.
        GameHost.Tap(Shop + "closeButton");
        Assert.DoesNotContain(Shop, GameHost.Screen());
        Assert.Contains("/UIRoot/UIFamilyMapMainControl/backpatBtn", GameHost.Screen());
    }
}
