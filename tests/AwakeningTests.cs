using Assets.Scripts.Common;
using Xunit;

public class AwakeningTests
{
    private const string Info = "/UIRoot/UILeaderInfoTabControl/";
    private const string Upgrade = "/UIRoot/UIJuexingUpgradeControl/";
    private const string Costs = Upgrade + "costItemGrids/grid/";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";

    /// <summary>
    /// From the start to the hall, Alice with that gold, awakening level 1 (30 bless), and that
    /// many awakening crystals (9201) and royal chests (2002, the guild fusion's item).
    /// </summary>
    private static void EnterHall(int gold, int crystals, int level)
    {
        GameHost.Start(GameHost.OneServer);
        GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0,\"astItemList\":[" +
            "{\"dwId\":9201,\"dwNum\":" + crystals + "},{\"dwId\":2002,\"dwNum\":2}]}}}");
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1," +
            "\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwResID\":1001,\"dwLevel\":12,\"dwMoney\":" + gold + ",\"dwDiamond\":300}]}," +
            "\"stRoleJuexingList\":{\"wRoleLens\":1,\"astRoles\":[{\"ullRoleID\":42,\"wJuexingLevel\":" + level + ",\"dwBlessVal\":30}]}}}}");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
    }

    /// <summary>As EnterHall, then Alice's place, the info window's awakening view and its upgrade button.</summary>
    private static void OpenUpgrade(int gold, int crystals, int level)
    {
        EnterHall(gold, crystals, level);
        GameHost.Tap("/DeployModifer/mPosTran[0]");
        GameHost.Tap(Info + "awakeButton");
        GameHost.Tap(Info + "viewPanels[3]/juexingUpgradeButton");
    }

    private static void OpenUpgrade()
    {
        OpenUpgrade(1000, 4, 1);
    }

    private static void ReplyUpgrade(int success, int level, int bless)
    {
        GameServer.Server.SetReply("CSCMD_JUEXING_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_JUEXING_RES\"},\"stBody\":{\"stCSJuexingRsp\":{\"iResult\":0," +
            "\"bSuccess\":" + success + ",\"wJuexingLevel\":" + level + ",\"dwBlessVal\":" + bless + "}}}");
    }

    /// <summary>
    /// A tap on Alice's place in the hall opens her info window; its awakening view's button opens
    /// her awakening upgrade with its costs, whose back button returns to that view.
    /// </summary>
    [Fact]
    public void AHerosPlaceOpensItsInfoWhoseAwakeningViewOpensTheUpgrade()
    {
        EnterHall(1000, 4, 1);
        GameHost.Tap("/DeployModifer/mPosTran[0]");
        UILeaderInfoTabControl info = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl;
        Assert.True(info.controlEnabled);
        Assert.Same(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, info.character);
        Assert.Equal(UILeaderInfoTabControl.ViewType.Detail, info.currentViewType);
        Assert.DoesNotContain(Info + "viewPanels[3]/juexingUpgradeButton", GameHost.Screen());

        GameHost.Tap(Info + "awakeButton");
        GameHost.Tap(Info + "viewPanels[3]/juexingUpgradeButton");
        Assert.False(info.controlEnabled);
        Assert.Contains(Upgrade + "upgradeMoneyCostLabel \"600\"", GameHost.Screen());
        Assert.Contains(Costs + "UICommonCostItem/amountLabel \"4/2\"", GameHost.Screen());
        Assert.Contains(Costs + "UICommonCostItem#2/amountLabel \"2/1\"", GameHost.Screen());

        GameHost.Tap(Upgrade + "backBtn");
        Assert.True(info.controlEnabled);
        Assert.Equal(UILeaderInfoTabControl.ViewType.JUEXING, info.currentViewType);
        Assert.DoesNotContain(Upgrade, GameHost.Screen());
    }

    /// <summary>
    /// The gold button asks for an attempt with gold; the reply's level and bless are the hero's,
    /// and the tip tells a new level from bless only and from a failed attempt.
    /// </summary>
    [Fact]
    public void TheGoldButtonAsksForAnAttemptAndShowsItsOutcome()
    {
        OpenUpgrade();
        ReplyUpgrade(1, 2, 0);
        GameHost.Tap(Upgrade + "upgradeMoneyBtn");
        Assert.Contains("\"bOperation\":" + (int)PkgCS.EJuexingOperationDef.EJuexingOperationDef_BUY_BLESS_BY_MONEY, GameServer.Server.RequestsOf("CSCMD_JUEXING_REQ")[0].Json);
        Assert.Contains(Tip + "\"Awakening rose a level!\"", GameHost.Screen());
        Assert.Contains(Upgrade + "upgradeMoneyCostLabel \"700\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.JuexingLevel);

        OpenUpgrade();
        ReplyUpgrade(1, 1, 60);
        GameHost.Tap(Upgrade + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"Bless gained.\"", GameHost.Screen());
        Assert.Equal(60u, MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.JuexingBless);

        OpenUpgrade();
        ReplyUpgrade(0, 1, 30);
        GameHost.Tap(Upgrade + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"Awakening failed.\"", GameHost.Screen());
    }

    /// <summary>
    /// Short of gold, the attempt asks whether to buy gold with diamonds (its OK spends them for the
    /// awakening); short of items or at the top level a tip says so; nothing is asked of the server.
    /// </summary>
    [Fact]
    public void AnAttemptIsRefusedShortOfGoldOrItemsOrAtTheTopLevel()
    {
        OpenUpgrade(599, 4, 1);
        GameHost.Tap(Upgrade + "upgradeMoneyBtn");
        Assert.Contains(Box + "content \"Not enough gold. Buy gold with diamonds?\"", GameHost.Screen());
        GameServer.Server.SetReply("CSCMD_DIAMOND_CONSUME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DIAMOND_CONSUME_RES\"},\"stBody\":{\"stCSDiamondConsumeRes\":{\"iResult\":0}}}");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"bType\":" + (int)PkgCS.DiamondConsumeType.DIAMONDCONSUME_JUEXING, GameServer.Server.RequestsOf("CSCMD_DIAMOND_CONSUME_REQ")[0].Json);
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_JUEXING_REQ"));

        OpenUpgrade(1000, 1, 1);
        GameHost.Tap(Upgrade + "upgradeMoneyBtn");
        Assert.Contains(Tip + "\"Not enough awakening items.\"", GameHost.Screen());

        OpenUpgrade(1000, 4, 9);
        Assert.DoesNotContain(Upgrade + "upgradeMoneyBtn", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_JUEXING_REQ"));
    }

    /// <summary>The guild fusion's item among the costs offers the guild factory, which without a guild says to join one.</summary>
    [Fact]
    public void TheFusionItemsFactoryButtonNeedsAGuild()
    {
        OpenUpgrade();
        GameHost.Tap(Costs + "UICommonCostItem");
        Assert.Contains(Upgrade + "goodsInfoPanel/nameLabel \"Awakening Crystal\"", GameHost.Screen());
        Assert.DoesNotContain(Upgrade + "goodsFusionItemFusionBtn", GameHost.Screen());

        GameHost.Tap(Costs + "UICommonCostItem#2");
        Assert.Contains(Upgrade + "goodsInfoPanel/nameLabel \"Royal Chest\"", GameHost.Screen());
        GameHost.Tap(Upgrade + "goodsFusionItemFusionBtn");
        Assert.Contains(Tip + "\"Join a guild to make this item.\"", GameHost.Screen());
        Assert.Contains(Upgrade + "upgradeMoneyBtn", GameHost.Screen());
    }

    /// <summary>The help button shows the awakening rules; holding a tier's icon lists the bonuses at that tier's top.</summary>
    [Fact]
    public void TheHelpButtonShowsTheRulesAndHoldingATierShowsItsBonuses()
    {
        OpenUpgrade();
        GameHost.Tap(Upgrade + "helpBtn");
        Assert.Contains("contentLabel \"" + Localization.instance.Get("JuexingHelp") + "\"", GameHost.Screen());

        UIEventListener copper = ((UIJuexingUpgradeControl)MonoSingleton<UIHallManager>.GetInstance().juexingUpgradeControl).copperTabIcon.GetComponent<UIEventListener>();
        copper.ForcePress(true);
        UnityEngine.Engine.Run(1f);
        Assert.Contains("UIPressTipControl/tipLabel \"Copper tier bonuses:\\n\\n    Attack:300\\n    Max HP:1500\"", GameHost.Screen());
        copper.ForcePress(false);
        GameHost.Settle();
        Assert.DoesNotContain("Copper tier bonuses:", GameHost.Screen());
    }
}
