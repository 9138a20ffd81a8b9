/*
 * Drives the backpack, smithy and fusion screens through GameHost taps, then checks what
 * GameServer received and what the screen dump and BackpackManager show. Every test enters through
 * EnterHallWithBag, which starts the host and has the server answer the backpack sync with Bag, so
 * each count asserted later is that bag after one action. A test registers the server's answer
 * with SetReply before the tap that sends the request. It then reads RequestsOf either to inspect
 * the JSON sent or to prove nothing was sent when the client refuses on its own. Helpers find
 * cells by the id of the goods bound to them, not by a fixed path.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

/// <summary>The backpack, the smithy and fusion, reached from the hall with a bag the server gives at login.</summary>
public class ItemTests
{
    /// <summary>12 sword fragments (10 forge one), 3 armor fragments (8 forge one), a small chest, a royal chest (level 30), 3 EXP potions, 5 fusion stones, a recipe, 4 EXP books,
    /// 2 stamina tonics, an archer's tonic (the leader is a warrior); a sword and an armor.</summary>
    public const string Bag = "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0," +
        "\"astItemList\":[{\"dwId\":1001,\"dwNum\":12},{\"dwId\":1002,\"dwNum\":3},{\"dwId\":2001,\"dwNum\":2},{\"dwId\":2002,\"dwNum\":1},{\"dwId\":3001,\"dwNum\":3}," +
        "{\"dwId\":4001,\"dwNum\":5},{\"dwId\":5001,\"dwNum\":1},{\"dwId\":7001,\"dwNum\":4},{\"dwId\":3002,\"dwNum\":2},{\"dwId\":3003,\"dwNum\":1}]," +
        "\"astEquipList\":[{\"dwId\":101,\"dwNum\":1},{\"dwId\":102,\"dwNum\":1}]}}}";

    /// <summary>
    /// Walks from the launch scene to the hall. The backpack answer is registered before signing
    /// in, so it is in place whenever the client asks for its bag during login. Each later answer
    /// is registered just before the tap that sends its request: CSCMDC104 before enterGameBtn,
    /// CSCMDC106 before the role confirm. loginReply lets a test replace the role-login answer, as
    /// the fusion-points test does to give the role stored points and exchange counts.
    /// </summary>
    private static void EnterHallWithBag(string loginReply = GameHost.LoginReply)
    {
        GameHost.Start(GameHost.OneServer);
        GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", Bag);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", loginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
    }

    private static void OpenBackpack()
    {
        // Every backpack test starts here, with the backpack opened on a view that lists all
        // twelve Bag entries, as the first test checks.
        EnterHallWithBag();
        GameHost.Tap("/UIRoot/UIHallMainControl/backpackButton");
    }

    /// <summary>Taps the backpack cell that shows the goods of that id.</summary>
    private static void TapBagCell(uint id)
    {
        // Scans every UIBackPackCollectionBagItem in the scene. Inactive cells and cells without
        // data are skipped, because only shown cells can be tapped. The first active cell whose
        // data id matches is tapped through its hierarchy path, so the tests do not depend on the
        // order in which the list lays out its cells.
        foreach (UIBackPackCollectionBagItem cell in Object.FindObjectsOfType(typeof(UIBackPackCollectionBagItem)))
        {
            if (cell.gameObject.activeInHierarchy && cell.data != null && cell.data.id == id)
            {
                GameHost.Tap(Engine.PathOf(cell.gameObject));
                return;
            }
        }
        // Reaching this line means no shown cell holds that id; the failure message carries the
        // whole screen dump so the listed goods can be seen.
        Assert.Fail("no bag cell for " + id + "\n" + GameHost.Screen());
    }

    /// <summary>
    /// Counts only active cells, so the result follows whatever the current tab shows rather than
    /// every pooled cell in the scene.
    /// </summary>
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

    /// <summary>
    /// Path prefix of the detail panel for the selected goods; openBtn, dungeonBtn, selllButton and
    /// the labels checked below live under it.
    /// </summary>
    private const string GoodsInfo = "/UIRoot/UIBackPackTabControl/mGoodsInfo/";

    [Fact]
    public void TheBackpackListsTheBagAndItsTabsFilterIt()
    {
        OpenBackpack();
        // Twelve cells are the ten item entries plus the two equipment pieces in Bag.
        Assert.Equal(12, BagCells());
        // Tab 3 narrows the list to two cells, one of them the armor 102; tab 4 also shows two,
        // and sortOut reorders without changing the count.
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/tabBar/grid/UICommonTabBarItem#3");
        Assert.Equal(2, BagCells());
        TapBagCell(102);
        Assert.Contains(GoodsInfo + "nameLabel \"Leather Armor\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/tabBar/grid/UICommonTabBarItem#4");
        Assert.Equal(2, BagCells());
        GameHost.Tap("/UIRoot/UIBackPackCollectionControl/sortOut");
        Assert.Equal(2, BagCells());
    }

    [Fact]
    public void OpeningAChestSendsItsIdAndShowsTheAwards()
    {
        OpenBackpack();
        TapBagCell(2001);
        // The chest's answer awards 3 of goods 4001. The test expects that award in the award grid
        // by name and count, while the chest count drops from 2 to 1.
        GameServer.Server.SetReply("CSCMD_OPEN_TREASURE_CHEST_REQ", "{\"stHead\":{\"dwCmd\":742},\"stBody\":{\"stCSOpenTreasureChestRes\":{\"iResult\":0,\"iAwardNum\":1," +
            "\"astAwardList\":[{\"wType\":2,\"stGoodsInfo\":{\"stItem\":{\"dwId\":4001,\"dwNum\":3}}}]}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        // The request names the chest by its resource id in dwChestResID.
        Assert.Contains("\"dwChestResID\":2001", GameServer.Server.RequestsOf("CSCMD_OPEN_TREASURE_CHEST_REQ")[0].Json);
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(2001));
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIAwardShowControl/grid/UIDropCommonItem2/nameLabel \"Fusion Stone\"", screen);
        Assert.Contains("/UIRoot/UIAwardShowControl/grid/UIDropCommonItem2/labelNum \"3\"", screen);
        // The detail panel still open behind the awards must show the new count, 1, not the 2 it
        // had before opening.
        Assert.Contains(GoodsInfo + "numLabel \"Owned: 1\"", screen);
    }

    [Fact]
    public void AChestShownAfterAFragmentShowsNoStats()
    {
        OpenBackpack();
        TapBagCell(1001);
        Assert.Contains(GoodsInfo + "propertyLabels[0]/title \"Attack +\"", GameHost.Screen());
        // Fragment 1001 filled propertyLabels with its stats. Selecting a chest next must remove
        // those rows, so no stale stats from the earlier selection stay on the panel.
        TapBagCell(2001);
        Assert.DoesNotContain(GoodsInfo + "propertyLabels", GameHost.Screen());
    }

    [Fact]
    public void AChestAboveTheLeadersLevelIsNotOpened()
    {
        OpenBackpack();
        TapBagCell(2002);
        // Chest 2002 needs a higher level than the leader has, so the client refuses on its own
        // and no open request reaches the server.
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("\"Needs level 30 to use.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_OPEN_TREASURE_CHEST_REQ"));
    }

    [Fact]
    public void AChestRefusedInADungeonSaysSoAndIsKept()
    {
        OpenBackpack();
        TapBagCell(2001);
        // A nonzero iResult here must leave the chest count at 2 and bring up the DungeonDeny text
        // in the message box.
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
        // Potion 3001 starts at 3. A successful use sends its id, shows the experience gained and
        // leaves 2.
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
        // With this error result all 3 potions are kept and the UseItemError_USE_LIMIT text is
        // shown.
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
        // The dungeon list is checked through the hall manager's teammateItemDungeonControl being
        // enabled, not through the screen dump.
        Assert.True(MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.controlEnabled);
    }

    [Fact]
    public void AnExpBookOpensTheBookPanel()
    {
        OpenBackpack();
        TapBagCell(7001);
        // Unlike the potion, the EXP book's openBtn opens UIExpBookUseControl with the book's name
        // instead of showing a use result.
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("UIExpBookUseControl/itemName \"Hero EXP Book\"", GameHost.Screen());
    }

    [Fact]
    public void UsingAStaminaTonicSendsItAndSaysWhatItGave()
    {
        OpenBackpack();
        TapBagCell(3002);
        // Tonic 3002 starts at 2; one use sends its id, reports the stamina gained and leaves 1.
        GameServer.Server.SetReply("CSCMD_ITEM_USE_REQ", "{\"stHead\":{\"dwCmd\":603},\"stBody\":{\"stCSItemUseRes\":{\"iResult\":0}}}");
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("3002", GameServer.Server.RequestsOf("CSCMD_ITEM_USE_REQ")[0].Json);
        Assert.Contains("\"Stamina Tonic: stamina +20\"", GameHost.Screen());
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(3002));
    }

    [Fact]
    public void AnItemForAnotherProfessionIsNotUsed()
    {
        OpenBackpack();
        TapBagCell(3003);
        // Item 3003 is for another profession than the leader's, so the client shows the
        // profession message and sends no use request.
        GameHost.Tap(GoodsInfo + "openBtn");
        Assert.Contains("\"Your profession cannot use this.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_ITEM_USE_REQ"));
    }

    /// <summary>
    /// Path prefix of the sell dialog that selllButton opens.
    /// </summary>
    private const string Sell = "/UIRoot/UIBackPackSellItemControl/";

    [Fact]
    public void SellingTheChosenAmountAsksFirstThenSells()
    {
        OpenBackpack();
        TapBagCell(4001);
        GameHost.Tap(GoodsInfo + "selllButton");
        // The dialog starts at 1 of the 5 fusion stones (4001); two taps on addNumBtn raise the
        // amount to 3.
        Assert.Contains(Sell + "itemUseCount \"1/5\"", GameHost.Screen());
        GameHost.Tap(Sell + "addNumBtn");
        GameHost.Tap(Sell + "addNumBtn");
        Assert.Contains(Sell + "itemDetailLabel \"3\"", GameHost.Screen());
        // confirmBtn only raises a confirmation box; the empty request list proves nothing was
        // sent yet. The answer is registered after that check, and the box's confirm sends the
        // amount.
        GameHost.Tap(Sell + "confirmBtn");
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_SELL_ITEM_REQ"));
        GameServer.Server.SetReply("CSCMD_SELL_ITEM_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SELL_ITEM_RES\"},\"stBody\":{\"stCSSellItemRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("{\"dwId\":4001,\"dwNum\":3}", GameServer.Server.RequestsOf("CSCMD_SELL_ITEM_REQ")[0].Json);
        Assert.Contains("\"Sold.\"", GameHost.Screen());
        // 5 stones minus the 3 sold leaves 2.
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
    }

    [Fact]
    public void TheSellAmountStaysBetweenOneAndTheNumberOwned()
    {
        OpenBackpack();
        TapBagCell(4001);
        GameHost.Tap(GoodsInfo + "selllButton");
        // The amount is clamped at both ends: subNumBtn at 1 stays at 1/5, and addNumBtn after
        // maxBtn stays at 5/5.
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
        // The default amount of 1 is confirmed. A result of 12 must show the text stored under
        // CommErrCode_12 and leave all 5 stones.
        GameHost.Tap(Sell + "confirmBtn");
        GameServer.Server.SetReply("CSCMD_SELL_ITEM_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SELL_ITEM_RES\"},\"stBody\":{\"stCSSellItemRes\":{\"iResult\":12}}}");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("CommErrCode_12") + "\"", GameHost.Screen());
        Assert.Equal(5u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(4001));
    }

    /// <summary>
    /// Smithy holds backBtn and the navigation arrows; Forge is the compose panel's left side with
    /// descLabel, composeButton and itemDungeonButton.
    /// </summary>
    private const string Smithy = "/UIRoot/UISmithyTabControl/";
    private const string Forge = "/UIRoot/UISmithyComposeControl/leftSideInfo/";

    /// <summary>The smithy, opened by the "Go" of the daily task to strengthen an equipment (task 2).</summary>
    private static void OpenSmithy()
    {
        EnterHallWithBag();
        GameHost.Tap("/UIRoot/UIHallMainControl/taskButton");
        // The task list needs daily-task data. After the task button is tapped, the test pushes an
        // unasked CSCMD_DAILY_TASK_INFO_RES listing tasks 1 and 2, and Settle lets the client
        // process it before the tabs are tapped. The second UIDailyTaskItem's enterBtn is the one
        // that leads to the smithy.
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_DAILY_TASK_INFO_RES\"},\"stBody\":{\"stCSDailyTaskInfoRes\":{\"iResult\":0,\"dwLiveness\":0," +
            "\"ullNextFreshTime\":2000000000,\"astTask\":[{\"dwTaskID\":1,\"dwProgress\":0},{\"dwTaskID\":2,\"dwProgress\":0}],\"awAwardID\":[]}}}");
        GameHost.Settle();
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[0]");
        GameHost.Tap("/UIRoot/UIDailyTaskControl/taskList/UIDailyTaskItem#2/enterBtn");
    }

    /// <summary>
    /// Opens the forge on the sword (101) or the armor (102) by tapping it in the smithy's list; with 0, on
    /// nothing, as only code can (no tap opens the forge without a piece).
    /// </summary>
    private static void OpenForge(uint equipmentId)
    {
        OpenSmithy();
        // A nonzero id taps a list entry: 101 taps the first UISmithyCollectionBagItem and any
        // other id taps the second, "#2". Only 101 and 102 match what is listed.
        if (equipmentId != 0)
        {
            GameHost.Tap("/UIRoot/UISmithyCollectionControl/bag/unownGrid/UISmithyCollectionBagItem" + (equipmentId == 101 ? "" : "#2"));
            return;
        }
        // For 0 no piece can be chosen by tapping. The smithy control is given null data and
        // switched to the Decompose view in code, and Settle lets the UI follow before the test
        // taps composeButton.
        UISmithyTabControl smithy = Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl;
        smithy.SetData(null);
        smithy.ChangeViewType(UISmithyNotificationConst.ViewType.Decompose);
        GameHost.Settle();
    }

    private static string ForgeReply(int result)
    {
        // Builds a compose answer with the given iResult. It always names equipment 101 as the
        // result, so it fits only sword forges.
        return "{\"stHead\":{\"dwCmd\":731},\"stBody\":{\"stCSComposeEquipRes\":{\"iResult\":" + result + ",\"stComposedEquipInfo\":{\"dwId\":101,\"dwNum\":1}}}}";
    }

    [Fact]
    public void TheSmithyListsEachForgeableEquipmentWithTheFragmentsOwned()
    {
        OpenSmithy();
        // Each descLabel shows owned/needed fragments: 12/10 for the sword, which can be forged,
        // and 3/8 for the armor.
        string screen = GameHost.Screen();
        Assert.Contains("UISmithyCollectionBagItem/nameLabel \"Iron Sword\"", screen);
        Assert.Contains("UISmithyCollectionBagItem/descLabel \"12/10\"", screen);
        Assert.Contains("UISmithyCollectionBagItem#2/nameLabel \"Leather Armor\"", screen);
        Assert.Contains("UISmithyCollectionBagItem#2/descLabel \"3/8\"", screen);
    }

    [Fact]
    public void TheDailyEquipmentTaskGoesToTheSmithy()
    {
        OpenSmithy();
        // Both the hall's view type and the collection list on screen are checked, because either
        // could change without the other.
        Assert.Equal(UIHallManager.ViewType.Smithy, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UISmithyCollectionControl/bag/", GameHost.Screen());
    }

    [Fact]
    public void TheHallsSmithOpensTheSmithyAndPlaysAtItsForgeUntilLeft()
    {
        EnterHallWithBag();
        GameHost.Tap("/HallScene/smithy");
        Assert.Equal(UIHallManager.ViewType.Smithy, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("UISmithyCollectionBagItem/nameLabel \"Iron Sword\"", GameHost.Screen());
        // The smith NPC, which sits under the "smithy" object, plays its SMITHY animation while
        // the smithy view is open. It goes back to BASE once backButton returns the hall to its
        // Default view.
        HallNpcAnimationChange smith = Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction;
        Assert.Equal("smithy", smith.transform.parent.name);
        Assert.Equal(HallNpcAnimationChange.Action_Type.SMITHY, smith.currentType);

        GameHost.Tap("/UIRoot/UISmithyCollectionControl/tabBar/backButton");
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Equal(HallNpcAnimationChange.Action_Type.BASE, smith.currentType);
    }

    [Fact]
    public void LeavingTheSmithyListGoesBackToTheTasksWhoseCloseEndsOnTheMainView()
    {
        OpenSmithy();
        // When the smithy was entered from a task, backButton returns to the TaskInfo view on the
        // Daily tasks tab with no smithy UI left. Closing that view ends on Default with the
        // hall's task button tappable again.
        GameHost.Tap("/UIRoot/UISmithyCollectionControl/tabBar/backButton");
        Assert.Equal(UIHallManager.ViewType.TaskInfo, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        string screen = GameHost.Screen();
        Assert.DoesNotContain("/UIRoot/UISmithy", screen);
        Assert.Contains("/UIRoot/UITaskInfoTabControl/tabBar/list[0]/label \"Daily tasks\"", screen);
        GameHost.Tap("/UIRoot/UITaskInfoTabControl/closeButton");
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIHallMainControl/taskButton [tap]", GameHost.Screen());
    }

    [Fact]
    public void SelectingAnEquipmentOpensItsForgeAndBackReturnsToTheList()
    {
        OpenSmithy();
        // Selecting the armor hides the collection list and fills the forge with its name and 3/8;
        // Smithy's backBtn brings the list back.
        GameHost.Tap("/UIRoot/UISmithyCollectionControl/bag/unownGrid/UISmithyCollectionBagItem#2");
        string screen = GameHost.Screen();
        Assert.DoesNotContain("/UIRoot/UISmithyCollectionControl/", screen);
        Assert.Contains("/equipItemInfo/nameLabel \"Leather Armor\"", screen);
        Assert.Contains(Forge + "descLabel \"3/8\"", screen);
        GameHost.Tap(Smithy + "backBtn");
        Assert.Contains("/UIRoot/UISmithyCollectionControl/bag/", GameHost.Screen());
    }

    [Fact]
    public void TheArrowsStepThroughTheForgeableEquipmentAndWrapAround()
    {
        OpenForge(101);
        // Starting on the sword, the first of two pieces, right goes to the armor, right again
        // wraps to the sword, and left wraps back to the armor.
        GameHost.Tap(Smithy + "naviPos/rightNavBtn");
        Assert.Contains("/equipItemInfo/nameLabel \"Leather Armor\"", GameHost.Screen());
        Assert.Contains(Forge + "descLabel \"3/8\"", GameHost.Screen());
        GameHost.Tap(Smithy + "naviPos/rightNavBtn");
        Assert.Contains("/equipItemInfo/nameLabel \"Iron Sword\"", GameHost.Screen());
        GameHost.Tap(Smithy + "naviPos/leftNavBtn");
        Assert.Contains("/equipItemInfo/nameLabel \"Leather Armor\"", GameHost.Screen());
    }

    [Fact]
    public void ForgingSpendsTheFragmentsForTheEquipment()
    {
        OpenForge(101);
        GameServer.Server.SetReply("CSCMD_COMPOSE_EQUIP_REQ", ForgeReply(0));
        GameHost.Tap(Forge + "composeButton");
        // The request names the equipment id 101, not the fragment id.
        Assert.Contains("\"dwItemID\":101", GameServer.Server.RequestsOf("CSCMD_COMPOSE_EQUIP_REQ")[0].Json);
        BackpackManager bag = MonoSingleton<BackpackManager>.GetInstance();
        // The sword needs 10 of fragment 1001, so 12 - 10 = 2 remain; swords go from 1 to 2, and
        // the forge label updates to 2/10.
        Assert.Equal(2u, bag.GetBaseItemNum(1001));
        Assert.Equal(2u, bag.GetBaseGoodsNum(101, BaseGoods.GoodsType.EQUIPMENT));
        Assert.Contains(Forge + "descLabel \"2/10\"", GameHost.Screen());
    }

    [Fact]
    public void ForgingWithNothingSelectedSaysSo()
    {
        OpenForge(0);
        // With nothing selected, the client refuses on its own and sends no compose request.
        GameHost.Tap(Forge + "composeButton");
        Assert.Contains("\"Nothing is selected.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_COMPOSE_EQUIP_REQ"));
    }

    [Fact]
    public void ForgingWithTooFewFragmentsAsksToCollectMore()
    {
        OpenForge(102);
        // The armor has only 3 of the 8 fragments it needs, so the client stops before asking the
        // server.
        GameHost.Tap(Forge + "composeButton");
        Assert.Contains("\"Not enough pieces. Collect more first.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_COMPOSE_EQUIP_REQ"));
    }

    [Fact]
    public void AForgeTheServerRefusesKeepsTheFragments()
    {
        OpenForge(101);
        // ForgeReply(-4) still names equipment 101, but this result must leave all 12 fragments
        // and show the refusal in a message box.
        GameServer.Server.SetReply("CSCMD_COMPOSE_EQUIP_REQ", ForgeReply(-4));
        GameHost.Tap(Forge + "composeButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"Not enough pieces.\"", GameHost.Screen());
        Assert.Equal(12u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(1001));
    }

    [Fact]
    public void WhereToGetFragmentsOpensTheDungeonList()
    {
        OpenForge(101);
        // The forge's itemDungeonButton must open the same dungeon list as the backpack's
        // dungeonBtn.
        GameHost.Tap(Forge + "itemDungeonButton");
        Assert.True(MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.controlEnabled);
    }

    private const string Fusion = "/UIRoot/UIFusionCollectionControl/";

    /// <summary>Fusion, opened as its hall entry opens it.</summary>
    private static void OpenFusion(string loginReply = GameHost.LoginReply)
    {
        // Fusion is reached by switching UIHallManager's view type in code, and Settle lets the
        // screens update; loginReply is passed on to EnterHallWithBag.
        EnterHallWithBag(loginReply);
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Fusion);
        GameHost.Settle();
    }

    /// <summary>Taps the fusion bag cell of the goods of that id.</summary>
    private static void TapFusionCell(uint id)
    {
        // Like TapBagCell, but a fusion cell keeps its goods one level down in data.baseGoods,
        // which may be null. Both levels are checked before the ids are compared.
        foreach (UIFusionCollectionBagItem cell in Object.FindObjectsOfType(typeof(UIFusionCollectionBagItem)))
        {
            if (cell.gameObject.activeInHierarchy && cell.data != null && cell.data.baseGoods != null && cell.data.baseGoods.id == id)
            {
                GameHost.Tap(Engine.PathOf(cell.gameObject));
                return;
            }
        }
        Assert.Fail("no fusion cell for " + id + "\n" + GameHost.Screen());
    }

    private static string MeltReply(int result, uint target, string goods)
    {
        // dwTargetItemCount follows the target: 0 when target is 0, as in a plain melt, and 1
        // otherwise. For example, MeltReply(0, 5001, ...) reports one 5001. goods is inserted as
        // the raw contents of the JSON array, so "" gives an empty list.
        return "{\"stHead\":{\"dwCmd\":\"CS_CMD_ITEM_MELT_RES\"},\"stBody\":{\"stCSMeltGoodsRes\":{\"iResult\":" + result +
            ",\"dwTargetItemID\":" + target + ",\"dwTargetItemCount\":" + (target == 0 ? 0 : 1) + ",\"dwNum\":1,\"astGoodsList\":[" + goods + "]}}}";
    }

    /// <summary>
    /// The recipe panel holds the fusion-points label, fusionBtn and the recipe grid with its
    /// exchange buttons.
    /// </summary>
    private const string Recipe = Fusion + "recipePanel/";

    [Fact]
    public void MeltingTheSelectedEquipmentSendsItAndTakesItFromTheBag()
    {
        OpenFusion();
        TapFusionCell(102);
        // Selecting the armor shows 20 fusion points before anything is sent.
        Assert.Contains(Recipe + "fusionPointItem/labelNum \"[eabf15]20[-]\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_ITEM_MELT", MeltReply(0, 0, "{\"bGoodsType\":0,\"dwGoodsID\":102,\"dwGoodsNum\":1}"));
        GameHost.Tap(Recipe + "fusionBtn");
        string sent = GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT")[0].Json;
        // A plain melt sends target 0 and an entry for the armor, and afterwards BackpackManager
        // holds no armor 102.
        Assert.Contains("\"dwTargetItemID\":0", sent);
        Assert.Contains("{\"bGoodsType\":1,\"dwGoodsID\":102,\"dwGoodsNum\":1}", sent);
        Assert.Contains("\"Melting done.\"", GameHost.Screen());
        Assert.Equal(0u, MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(102, BaseGoods.GoodsType.EQUIPMENT));
    }

    [Fact]
    public void MeltingWithNothingSelectedSaysSo()
    {
        OpenFusion();
        GameHost.Tap(Recipe + "fusionBtn");
        Assert.Contains("\"Choose goods to melt first.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT"));
    }

    [Fact]
    public void SelectAllOnTheItemsMeltsTheWholeStack()
    {
        OpenFusion();
        // After equipBtn, selectAllBtn selects every shown stack. The 5 fusion stones go as one
        // entry of 5, and the points label reads 50.
        GameHost.Tap(Fusion + "equipBtn");
        GameHost.Tap(Fusion + "selectAllBtn");
        Assert.Contains(Recipe + "fusionPointItem/labelNum \"[eabf15]50[-]\"", GameHost.Screen());
        GameHost.Tap(Recipe + "fusionBtn");
        Assert.Contains("{\"bGoodsType\":0,\"dwGoodsID\":4001,\"dwGoodsNum\":5}", GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT")[0].Json);
    }

    [Fact]
    public void AMeltRefusedInADungeonKeepsTheGoods()
    {
        OpenFusion();
        TapFusionCell(102);
        // A nonzero melt result shows DungeonDeny and keeps the armor.
        GameServer.Server.SetReply("CS_CMD_ITEM_MELT", MeltReply(10019, 0, ""));
        GameHost.Tap(Recipe + "fusionBtn");
        Assert.Contains("\"" + Localization.instance.Get("DungeonDeny") + "\"", GameHost.Screen());
        Assert.Equal(1u, MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(102, BaseGoods.GoodsType.EQUIPMENT));

        // The selection is still there after the refusal, so a second tap, now with a success
        // answer, sends a second request: two in total.
        GameServer.Server.SetReply("CS_CMD_ITEM_MELT", MeltReply(0, 0, "{\"bGoodsType\":0,\"dwGoodsID\":102,\"dwGoodsNum\":1}"));
        GameHost.Tap(Recipe + "fusionBtn");
        Assert.Equal(2, GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT").Count);
    }

    [Fact]
    public void ExchangingPointsForARecipeMeltsTheSelectionAndGivesTheRecipe()
    {
        OpenFusion();
        TapFusionCell(101);
        GameServer.Server.SetReply("CS_CMD_ITEM_MELT", MeltReply(0, 5001, "{\"bGoodsType\":0,\"dwGoodsID\":101,\"dwGoodsNum\":1}"));
        // Exchanging with the sword selected melts it and asks for target 5001, count 1. The
        // recipe count goes from 1 to 2, and the FusionExchangeSuccess text names the recipe.
        GameHost.Tap(Recipe + "fusionRecipeGrid/UIFusionRecipeItem/exchangeBtn");
        string sent = GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT")[0].Json;
        Assert.Contains("\"dwTargetItemID\":5001,\"dwTargetItemCount\":1", sent);
        Assert.Contains("\"dwGoodsID\":101", sent);
        Assert.Contains("\"" + Localization.instance.Get("FusionExchangeSuccess", "Fusion Recipe") + "\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(5001));
    }

    [Fact]
    public void ARecipeNeedsEnoughPoints()
    {
        OpenFusion();
        // With nothing selected and the default login's points, the exchange is refused on the
        // client and nothing is sent.
        GameHost.Tap(Recipe + "fusionRecipeGrid/UIFusionRecipeItem/exchangeBtn");
        Assert.Contains("\"Not enough fusion points.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT"));
    }

    [Fact]
    public void TheRolesStoredPointsShowAndTheDaysUsedExchangesRefuseAnother()
    {
        // This login answer gives the role 30 stored points, shown with nothing selected. Its
        // adwRecipeExchangeTimes makes the client refuse the exchange with the
        // FusionExchangeUseOut text, sending nothing.
        OpenFusion("{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1,\"dwFusionPoint\":30,\"adwRecipeExchangeTimes\":[0,5]}}}");
        Assert.Contains(Recipe + "fusionPointItem/labelNum \"[abf115]30[-]\"", GameHost.Screen());
        GameHost.Tap(Recipe + "fusionRecipeGrid/UIFusionRecipeItem/exchangeBtn");
        Assert.Contains("\"" + Localization.instance.Get("FusionExchangeUseOut") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT"));
    }

    [Fact]
    public void ClosingFusionGoesBackToTheHall()
    {
        OpenFusion();
        // Fusion's backBtn must return to the Default view with the hall's backpack button
        // tappable.
        GameHost.Tap("/UIRoot/UIFusionTabControl/backBtn");
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIHallMainControl/backpackButton [tap]", GameHost.Screen());
    }

    /// <summary>
    /// The target panel shows the fragment being worked toward and its fusionBtn and
    /// fusionTotalBtn.
    /// </summary>
    private const string Target = Fusion + "targetPanel/";

    /// <summary>Fusion on a fragment as its target, opened by the fusion button of the fragment's "where to get it" window in the backpack.</summary>
    private static void OpenFusionOn(uint fragment)
    {
        // Goes through the backpack: the fragment's detail, its where-to-get window, then that
        // window's fusionButton, which opens fusion with the fragment as target.
        OpenBackpack();
        TapBagCell(fragment);
        GameHost.Tap(GoodsInfo + "dungeonBtn");
        GameHost.Tap("/UIRoot/UITeammateItemDungeonControl/fusionButton");
    }

    [Fact]
    public void WhereToGetAFragmentOpensFusionOnIt()
    {
        OpenFusionOn(1002);
        string screen = GameHost.Screen();
        // The target panel shows the armor fragment at 3/8 with fusionBtn offered. fusionTotalBtn
        // is absent while only 3 of 8 are owned; with 12 of 10 the next test can tap it.
        Assert.Contains(Target + "fusionItem/nameLabel \"Leather Armor Fragment\"", screen);
        Assert.Contains(Target + "fusionItem/labelNum \"3/8\"", screen);
        Assert.Contains(Target + "fusionBtn [tap]", screen);
        Assert.DoesNotContain(Target + "fusionTotalBtn", screen);
    }

    [Fact]
    public void ComposingAFragmentTargetForgesItsEquipment()
    {
        OpenFusionOn(1001);
        GameServer.Server.SetReply("CS_CMD_EQUIP_COMPOSE", "{\"stHead\":{\"dwCmd\":\"CS_CMD_EQUIP_COMPOSE_RES\"},\"stBody\":{\"stCSComposeEquipRes\":{\"iResult\":0,\"stComposedEquipInfo\":{\"dwId\":101,\"dwNum\":1}}}}");
        // fusionTotalBtn sends CS_CMD_EQUIP_COMPOSE for equipment 101. Fragments drop to 12 - 10 =
        // 2, swords rise to 2, the target label reads 2/10 and the compose finish panel shows.
        GameHost.Tap(Target + "fusionTotalBtn");
        Assert.Contains("\"dwItemID\":101", GameServer.Server.RequestsOf("CS_CMD_EQUIP_COMPOSE")[0].Json);
        BackpackManager bag = MonoSingleton<BackpackManager>.GetInstance();
        Assert.Equal(2u, bag.GetBaseItemNum(1001));
        Assert.Equal(2u, bag.GetBaseGoodsNum(101, BaseGoods.GoodsType.EQUIPMENT));
        string screen = GameHost.Screen();
        Assert.Contains(Target + "fusionItem/labelNum \"2/10\"", screen);
        Assert.Contains(Fusion + "fusionComposeFinishPanel/", screen);
    }

    [Fact]
    public void AComposeRefusedForWantOfPiecesSaysSoAndKeepsThem()
    {
        OpenFusionOn(1001);
        // This refused result must show the FragmentShortage text in a message box and keep all 12
        // fragments.
        GameServer.Server.SetReply("CS_CMD_EQUIP_COMPOSE", "{\"stHead\":{\"dwCmd\":\"CS_CMD_EQUIP_COMPOSE_RES\"},\"stBody\":{\"stCSComposeEquipRes\":{\"iResult\":-4}}}");
        GameHost.Tap(Target + "fusionTotalBtn");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"" + Localization.instance.Get("FragmentShortage") + "\"", GameHost.Screen());
        Assert.Equal(12u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(1001));
    }

    [Fact]
    public void MakingOneFragmentFromPointsSendsItAsTheTarget()
    {
        OpenFusionOn(1002);
        // fusionBtn on the target sends a melt with target 1002, count 1 and no goods. Fragments
        // go from 3 to 4, and the FusionCombineSuccess text names the fragment.
        GameServer.Server.SetReply("CS_CMD_ITEM_MELT", MeltReply(0, 1002, ""));
        GameHost.Tap(Target + "fusionBtn");
        Assert.Contains("\"dwTargetItemID\":1002,\"dwTargetItemCount\":1", GameServer.Server.RequestsOf("CS_CMD_ITEM_MELT")[0].Json);
        Assert.Contains("\"" + Localization.instance.Get("FusionCombineSuccess", "Leather Armor Fragment") + "\"", GameHost.Screen());
        Assert.Equal(4u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(1002));
    }
}
