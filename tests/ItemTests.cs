using Assets.Scripts.Common;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The backpack, the smithy and fusion, reached from the hall with a bag the server gives at login.</summary>
public class ItemTests
{
    private readonly ITestOutputHelper mOut;

    public ItemTests(ITestOutputHelper output)
    {
        mOut = output;
    }

    /// <summary>12 sword fragments, a small chest, a royal chest (level 30), 3 EXP potions, 5 fusion stones, a recipe; a sword and an armor.</summary>
    public const string Bag = "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0," +
        "\"astItemList\":[{\"dwId\":1001,\"dwNum\":12},{\"dwId\":2001,\"dwNum\":2},{\"dwId\":2002,\"dwNum\":1},{\"dwId\":3001,\"dwNum\":3}," +
        "{\"dwId\":4001,\"dwNum\":5},{\"dwId\":5001,\"dwNum\":1}]," +
        "\"astEquipList\":[{\"dwId\":101,\"dwNum\":1},{\"dwId\":102,\"dwNum\":1}]}}}";

    private static void EnterHallWithBag()
    {
        GameHost.Start(GameHost.OneServer);
        GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", Bag);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
    }

    private static void OpenBackpack()
    {
        EnterHallWithBag();
        GameHost.Tap("/UIRoot/UIHallMainControl/backpackButton");
    }

    /// <summary>Taps the backpack cell that shows the goods of that id.</summary>
    private static void TapBagCell(uint id)
    {
        foreach (UIBackPackCollectionBagItem cell in Object.FindObjectsOfType(typeof(UIBackPackCollectionBagItem)))
        {
            if (cell.gameObject.activeInHierarchy && cell.data != null && cell.data.id == id)
            {
                GameHost.Tap(Engine.PathOf(cell.gameObject));
                return;
            }
        }
        Assert.Fail("no bag cell for " + id + "\n" + GameHost.Screen());
    }

    private static int BagCells()
    {
        int n = 0;
        foreach (UIBackPackCollectionBagItem cell in Object.FindObjectsOfType(typeof(UIBackPackCollectionBagItem)))
        {
            if (cell.gameObject.activeInHierarchy)
            {
                n++;
            }
        }
        return n;
    }

    private const string GoodsInfo = "/UIRoot/UIBackPackTabControl/mGoodsInfo/";

    [Fact]
    public void TheBackpackListsTheBagAndItsTabsFilterIt()
    {
        OpenBackpack();
        Assert.Equal(8, BagCells());
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/tabBar/grid/UICommonTabBarItem#3");
        Assert.Equal(2, BagCells());
        TapBagCell(102);
        Assert.Contains(GoodsInfo + "nameLabel \"Leather Armor\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/tabBar/grid/UICommonTabBarItem#4");
        Assert.Equal(1, BagCells());
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/sortOut");
        Assert.Equal(1, BagCells());
    }

    [Fact]
    public void OpeningAChestSendsItsIdAndShowsTheAwards()
    {
        OpenBackpack();
        TapBagCell(2001);
        GameServer.Server.SetReply("CSCMD_OPEN_TREASURE_CHEST_REQ", "{\"stHead\":{\"dwCmd\":742},\"stBody\":{\"stCSOpenTreasureChestRes\":{\"iResult\":0,\"iAwardNum\":1," +
            "\"astAwardList\":[{\"wType\":2,\"stGoodsInfo\":{\"stItem\":{\"dwId\":4001,\"dwNum\":3}}}]}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("\"dwChestResID\":2001", GameServer.Server.RequestsOf("CSCMD_OPEN_TREASURE_CHEST_REQ")[0].Json);
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(2001));
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIAwardShowControl/grid/UIDropCommonItem2/nameLabel \"Fusion Stone\"", screen);
        Assert.Contains("/UIRoot/UIAwardShowControl/grid/UIDropCommonItem2/labelNum \"3\"", screen);
        Assert.Contains(GoodsInfo + "numLabel \"Owned: 1\"", screen);
    }

    [Fact]
    public void AChestAboveTheLeadersLevelIsNotOpened()
    {
        OpenBackpack();
        TapBagCell(2002);
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("\"Needs level 30 to use.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_OPEN_TREASURE_CHEST_REQ"));
    }

    [Fact]
    public void AChestRefusedInADungeonSaysSoAndIsKept()
    {
        OpenBackpack();
        TapBagCell(2001);
        GameServer.Server.SetReply("CSCMD_OPEN_TREASURE_CHEST_REQ", "{\"stHead\":{\"dwCmd\":742},\"stBody\":{\"stCSOpenTreasureChestRes\":{\"iResult\":10900}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("DungeonDeny") + "\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(2001));
    }

    [Fact]
    public void UsingAnExpPotionGivesTheLeaderExperience()
    {
        OpenBackpack();
        TapBagCell(3001);
        GameServer.Server.SetReply("CSCMD_ITEM_USE_REQ", "{\"stHead\":{\"dwCmd\":603},\"stBody\":{\"stCSItemUseRes\":{\"iResult\":0}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("3001", GameServer.Server.RequestsOf("CSCMD_ITEM_USE_REQ")[0].Json);
        Assert.Contains("\"Experience +100\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(3001));
    }

    [Fact]
    public void AnItemUsedUpForTheDayIsKept()
    {
        OpenBackpack();
        TapBagCell(3001);
        GameServer.Server.SetReply("CSCMD_ITEM_USE_REQ", "{\"stHead\":{\"dwCmd\":603},\"stBody\":{\"stCSItemUseRes\":{\"iResult\":11263}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("\"" + Localization.instance.Get("UseItemError_USE_LIMIT") + "\"", GameHost.Screen());
        Assert.Equal(3u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(3001));
    }

    [Fact]
    public void WhereToGetAFragmentOpensItsDungeonList()
    {
        OpenBackpack();
        TapBagCell(1001);
        GameHost.Tap(GoodsInfo + "dungeonBtn");
        Assert.True(MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.controlEnabled);
    }

    private const string Sell = "/UIRoot/UIBackPackSellItemControl/";

    [Fact]
    public void SellingTheChosenAmountAsksFirstThenSells()
    {
        OpenBackpack();
        TapBagCell(4001);
        GameHost.Tap(GoodsInfo + "selllButton");
        Assert.Contains(Sell + "itemUseCount \"1/5\"", GameHost.Screen());
        GameHost.Tap(Sell + "addNumBtn");
        GameHost.Tap(Sell + "addNumBtn");
        Assert.Contains(Sell + "itemDetailLabel \"3\"", GameHost.Screen());
        GameHost.Tap(Sell + "confirmBtn");
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_SELL_ITEM_REQ"));
        GameServer.Server.SetReply("CSCMD_SELL_ITEM_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SELL_ITEM_RES\"},\"stBody\":{\"stCSSellItemRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("{\"dwId\":4001,\"dwNum\":3}", GameServer.Server.RequestsOf("CSCMD_SELL_ITEM_REQ")[0].Json);
        Assert.Contains("\"Sold.\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
    }

    [Fact]
    public void TheSellAmountStaysBetweenOneAndTheNumberOwned()
    {
        OpenBackpack();
        TapBagCell(4001);
        GameHost.Tap(GoodsInfo + "selllButton");
        GameHost.Tap(Sell + "subNumBtn");
        Assert.Contains(Sell + "itemUseCount \"1/5\"", GameHost.Screen());
        GameHost.Tap(Sell + "maxBtn");
        GameHost.Tap(Sell + "addNumBtn");
        Assert.Contains(Sell + "itemUseCount \"5/5\"", GameHost.Screen());
    }

    [Fact]
    public void ARefusedSaleShowsTheErrorAndKeepsTheItems()
    {
        OpenBackpack();
        TapBagCell(4001);
        GameHost.Tap(GoodsInfo + "selllButton");
        GameHost.Tap(Sell + "confirmBtn");
        GameServer.Server.SetReply("CSCMD_SELL_ITEM_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SELL_ITEM_RES\"},\"stBody\":{\"stCSSellItemRes\":{\"iResult\":12}}}");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("CommErrCode_12") + "\"", GameHost.Screen());
        Assert.Equal(5u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
    }
}
