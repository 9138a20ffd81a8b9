using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class SummonBeastTests
{
    private const string Tabs = "/UIRoot/UISummonBeastInfoCommonControl/";
    private const string Strengthen = "/UIRoot/UISummonBeastStrengthenControl/";
    private const string Confirm = Strengthen + "materialList/confirmButton";
    private const string Level = Strengthen + "summonBeastInfo/levelLabel ";
    private const string Name = Strengthen + "summonBeastInfo/nameLabel ";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";
    private const string GrabPanel = "/UIRoot/UISummonBeastGrabPanel/";

    /// <summary>Alice owns the Fire Fox (1) at level 2 and the Stone Turtle (2) at level 1; the fox follows her.</summary>
    private const string Beasts = "{\"dwSummonBeastID\":1,\"dwLevel\":2},{\"dwSummonBeastID\":2,\"dwLevel\":1}";

    /// <summary>
    /// From the start to the hall, Alice at that level with that gold, 300 diamonds, those beasts
    /// (the current one first) and that many Fire Fox (9101) and Stone Turtle (9102) fragments,
    /// then a tap on the hall's summon NPC.
    /// </summary>
    private static void OpenSummon(int roleLevel, int gold, int current, string beasts, int foxFragments, int turtleFragments)
    {
        GameHost.Start(GameHost.OneServer);
        GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0,\"astItemList\":[" +
            "{\"dwId\":9101,\"dwNum\":" + foxFragments + "},{\"dwId\":9102,\"dwNum\":" + turtleFragments + "}]}}}");
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1," +
            "\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwResID\":1001,\"dwLevel\":" + roleLevel + ",\"dwSummonBeastID\":" + current + ",\"dwMoney\":" + gold + ",\"dwDiamond\":300}]}," +
            "\"stSummonBeastList\":{\"astInfo\":[" + beasts + "]}}}}");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameServer.Server.SetReply("CSCMD_SUMMON_BEAST_MIX_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SUMMON_BEAST_MIX_RES\"},\"stBody\":{\"stCSSummonBeastMixRes\":{\"iResult\":0}}}");
        GameHost.Tap("/HallScene/summon");
    }

    private static void OpenSummon()
    {
        OpenSummon(12, 1000, 1, Beasts, 4, 1);
    }

    /// <summary>From the summon beasts to the raid tab, the counters answered with 3/5 raids made and 1/4 suffered.</summary>
    private static void OpenRaidTab()
    {
        OpenSummon();
        GameServer.Server.SetReply("CS_CMD_ROB_SUMMON_BEAST_CHIP_INFO_REQ", "{\"stHead\":{\"dwCmd\":\"CS_CMD_ROB_SUMMON_BEAST_CHIP_INFO_RES\"},\"stBody\":{\"stCSRobSummonBeastChipInfoRes\":" +
            "{\"iResult\":0,\"iDoRobTimes\":3,\"iDoRobMaxTimes\":5,\"iBeRobedTimes\":1,\"iBeRobedMaxTimes\":4}}}");
        GameHost.Tap(Tabs + "UICommonTabBar(Clone)/grid/UICommonTabBarItem#2");
    }

    /// <summary>The hall's summon NPC opens the beasts on the one following Alice; back returns to the hall.</summary>
    [Fact]
    public void TheSummonNpcOpensTheFollowingBeastAndBackReturnsToTheHall()
    {
        OpenSummon(12, 1000, 2, Beasts, 4, 1);
        Assert.Equal(UIHallManager.ViewType.SummonBeast, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains(Name + "\"Stone Turtle\"", GameHost.Screen());
        Assert.Contains(Level + "\"Lv.1\"", GameHost.Screen());

        GameHost.Tap("/UIRoot/UISummonBeastInfoTabControl/backBtn");
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIHallMainControl/deployButton [tap]", GameHost.Screen());
        Assert.DoesNotContain(Strengthen, GameHost.Screen());
    }

    /// <summary>The next and previous buttons go through the beasts, wrapping round.</summary>
    [Fact]
    public void NextAndPreviousSwitchTheBeast()
    {
        OpenSummon();
        Assert.Contains(Name + "\"Fire Fox\"", GameHost.Screen());
        GameHost.Tap(Tabs + "rightBtn");
        Assert.Contains(Name + "\"Stone Turtle\"", GameHost.Screen());
        Assert.Contains(Strengthen + "materialList/itemList[0]/nameLabel \"Stone Turtle Fragment\"", GameHost.Screen());
        GameHost.Tap(Tabs + "rightBtn");
        Assert.Contains(Name + "\"Fire Fox\"", GameHost.Screen());
        GameHost.Tap(Tabs + "leftBtn");
        Assert.Contains(Name + "\"Stone Turtle\"", GameHost.Screen());
    }

    /// <summary>Strengthening with the fragments and gold asks for the next level; the reply raises the beast.</summary>
    [Fact]
    public void StrengtheningAsksForTheNextLevelAndRaisesTheBeast()
    {
        OpenSummon();
        Assert.Contains(Strengthen + "summonBeastInfo/moneyGameObject/costMoneyLabel \"200\"", GameHost.Screen());
        GameHost.Tap(Confirm);
        string sent = GameServer.Server.RequestsOf("CSCMD_SUMMON_BEAST_MIX_REQ")[0].Json;
        Assert.Contains("\"dwSummonBeastID\":1", sent);
        Assert.Contains("\"dwSummonBeastLevel\":3", sent);
        Assert.Contains(Level + "\"Lv.3\"", GameHost.Screen());
        Assert.Contains(Tip + "\"Summon beast strengthened!\"", GameHost.Screen());
        Assert.Equal(3u, MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(1).Level);
    }

    /// <summary>
    /// Strengthening is refused, with nothing sent, at the top level, above twice the role's level,
    /// with too few fragments and with too little gold.
    /// </summary>
    [Fact]
    public void StrengtheningIsRefusedAtTheTopLevelAboveTwiceTheRoleLevelOrShortOfFragmentsOrGold()
    {
        OpenSummon(12, 1000, 1, "{\"dwSummonBeastID\":1,\"dwLevel\":5}", 4, 1);
        GameHost.Tap(Confirm);
        Assert.Contains(Tip + "\"It is at its top level.\"", GameHost.Screen());

        OpenSummon(1, 1000, 1, Beasts, 4, 1);
        GameHost.Tap(Confirm);
        Assert.Contains(Tip + "\"A summon beast cannot go above twice your level.\"", GameHost.Screen());

        OpenSummon(12, 1000, 1, Beasts, 3, 1);
        GameHost.Tap(Confirm);
        Assert.Contains(Tip + "\"Not enough materials.\"", GameHost.Screen());

        OpenSummon(12, 199, 1, Beasts, 4, 1);
        GameHost.Tap(Confirm);
        Assert.Contains(Tip + "\"Not enough gold.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_SUMMON_BEAST_MIX_REQ"));
        Assert.Contains(Level + "\"Lv.2\"", GameHost.Screen());
    }

    /// <summary>
    /// With fragments missing, the diamond button buys them (the beast, the missing fragment and
    /// how many) and raises the beast; with none missing it says so, and with the day's diamond
    /// strengthenings used up it tells the VIP level that gives more.
    /// </summary>
    [Fact]
    public void DiamondsBuyTheMissingFragmentsAndRaiseTheBeastUnlessNoneIsMissing()
    {
        OpenSummon();
        GameHost.Tap(Tabs + "rightBtn");
        GameServer.Server.SetReply("CSCMD_DIAMOND_CONSUME_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_DIAMOND_CONSUME_RES\"},\"stBody\":{\"stCSDiamondConsumeRes\":{\"iResult\":0}}}");
        GameHost.Tap(Strengthen + "materialList/equipButton");
        string sent = GameServer.Server.RequestsOf("CSCMD_DIAMOND_CONSUME_REQ")[0].Json;
        Assert.Contains("\"bType\":" + (int)PkgCS.DiamondConsumeType.DCT_SUMMONBEAST, sent);
        Assert.Contains("\"aullParam\":[2,9102,2,0,0,0,0,0,0,0]", sent);
        Assert.Contains(Level + "\"Lv.2\"", GameHost.Screen());

        OpenSummon();
        GameHost.Tap(Strengthen + "materialList/equipButton");
        Assert.Contains(Tip + "\"You already have enough fragments.\"", GameHost.Screen());

        OpenSummon(12, 1000, 1, "{\"dwSummonBeastID\":1,\"dwLevel\":2},{\"dwSummonBeastID\":2,\"dwLevel\":1,\"dwDiamondStrengthTime\":3}", 4, 1);
        GameHost.Tap(Tabs + "rightBtn");
        GameHost.Tap(Strengthen + "materialList/equipButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"VIP level 1 gives up to 5. Top up diamonds to raise your VIP level?\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_DIAMOND_CONSUME_REQ"));
    }

    /// <summary>The follow button makes the shown beast the one following Alice.</summary>
    [Fact]
    public void TheFollowButtonMakesTheBeastFollow()
    {
        OpenSummon();
        GameHost.Tap(Tabs + "rightBtn");
        GameServer.Server.SetReply("CSCMD_SUMMON_BEAST_EQUIP_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMD_SUMMON_BEAST_EQUIP_RES\"},\"stBody\":{\"stCSSummonBeastEquipRes\":{\"iResult\":0}}}");
        GameHost.Tap(Strengthen + "summonBeastInfo/followBtn");
        Assert.Contains("\"dwSummonBeastID\":2", GameServer.Server.RequestsOf("CSCMD_SUMMON_BEAST_EQUIP_REQ")[0].Json);
        Assert.Contains(Tip + "\"It follows you now.\"", GameHost.Screen());
        Assert.Equal(2u, MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId());
    }

    /// <summary>
    /// The raid tab asks for and shows the raid counters (not again when it is opened again soon
    /// after); its question button shows the rules.
    /// </summary>
    [Fact]
    public void TheRaidTabShowsTheCountersAndTheRules()
    {
        OpenRaidTab();
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_ROB_SUMMON_BEAST_CHIP_INFO_REQ"));
        Assert.Contains(Strengthen + "summonGrabInfo/grabOtherLable \"3/5\"", GameHost.Screen());
        Assert.Contains(Strengthen + "summonGrabInfo/grabByOtherLable \"1/4\"", GameHost.Screen());
        GameHost.Tap(Tabs + "UICommonTabBar(Clone)/grid/UICommonTabBarItem");
        GameHost.Tap(Tabs + "UICommonTabBar(Clone)/grid/UICommonTabBarItem#2");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_ROB_SUMMON_BEAST_CHIP_INFO_REQ"));
        Assert.Contains(Strengthen + "summonGrabInfo/grabOtherLable \"3/5\"", GameHost.Screen());
        GameHost.Tap(Strengthen + "summonGrabInfo/questionBtn");
        Assert.Contains("contentLabel \"" + Localization.instance.Get("SUMMONBEAST_GRAB_RULE") + "\"", GameHost.Screen());
    }

    /// <summary>
    /// A fragment's raid button lists the players holding it; raiding one sends the player and the
    /// fragment, and the outcome counts the raid. A refused raid says why. Closing the list goes back
    /// to the raid tab.
    /// </summary>
    [Fact]
    public void RaidingAListedPlayerSendsThePlayerAndFragmentAndCountsTheRaid()
    {
        OpenRaidTab();
        GameServer.Server.SetReply("kCSGetRobSummonBeastChipPlayerListReq", "{\"stHead\":{\"dwCmd\":\"kCSGetRobSummonBeastChipPlayerListRes\"},\"stBody\":{\"stCSGetRobSummonBeastChipPlayerListRes\":{\"iResult\":0,\"stPlayerList\":{\"astRoleInfoList\":[" +
            "{\"ullRoleID\":77,\"szRoleName\":\"Bruno\",\"dwFightValue\":12340,\"chRobType\":3,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1002,\"bRoleType\":1,\"dwLevel\":15}]}," +
            "{\"ullRoleID\":78,\"szRoleName\":\"Carla\",\"dwFightValue\":23450,\"chRobType\":1,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1003,\"bRoleType\":1,\"dwLevel\":15}]}]}}}}");
        GameHost.Tap(Strengthen + "summonGrabInfo/gridList/SunmmonBeastStrengthGrabItem/grab");
        Assert.Contains("\"dwSummonChipItemID\":9101", GameServer.Server.RequestsOf("kCSGetRobSummonBeastChipPlayerListReq")[0].Json);
        Assert.Contains(GrabPanel + "gridList/SummonGrabItem/nameLable \"Bruno\"", GameHost.Screen());
        Assert.Contains(GrabPanel + "gridList/SummonGrabItem#3/nameLable \"Carla\"", GameHost.Screen());

        GameServer.Server.SetReply("kCSDoRobSummonBeastChipReq", "{\"stHead\":{\"dwCmd\":\"kCSDoRobSummonBeastChipRes\"},\"stBody\":{\"stCSDoRobSummonBeastChipRes\":{\"iResult\":11005}}}");
        GameHost.Tap(GrabPanel + "gridList/SummonGrabItem#3/grabBtn");
        Assert.Contains(Tip + "\"This player has no such fragment.\"", GameHost.Screen());

        GameServer.Server.SetReply("kCSDoRobSummonBeastChipReq", "{\"stHead\":{\"dwCmd\":\"kCSDoRobSummonBeastChipRes\"},\"stBody\":{\"stCSDoRobSummonBeastChipRes\":{\"iResult\":0,\"iRobResult\":0," +
            "\"dwSummonChipItemID\":9101,\"stRobSummonBeastChipInfo\":{\"iDoRobTimes\":4,\"iDoRobMaxTimes\":5}}}}");
        GameHost.Tap(GrabPanel + "gridList/SummonGrabItem/grabBtn");
        string sent = GameServer.Server.RequestsOf("kCSDoRobSummonBeastChipReq")[1].Json;
        Assert.Contains("\"ullRoleID\":77", sent);
        Assert.Contains("\"dwSummonChipItemID\":9101", sent);
        Assert.Contains("\"bRobType\":1", sent);
        Assert.Contains(GrabPanel + "grabOtherLable \"4/5\"", GameHost.Screen());
        Assert.Equal(4, MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes);

        GameHost.Tap(GrabPanel + "closeBtn");
        Assert.DoesNotContain(GrabPanel, GameHost.Screen());
        Assert.Contains(Strengthen + "summonGrabInfo/grabOtherLable \"4/5\"", GameHost.Screen());
    }

    /// <summary>The refresh button lists the players anew; a row the new list leaves empty is hidden.</summary>
    [Fact]
    public void RefreshingTheRaidListHidesTheRowsItLeavesEmpty()
    {
        OpenRaidTab();
        GameServer.Server.SetReply("kCSGetRobSummonBeastChipPlayerListReq", "{\"stHead\":{\"dwCmd\":\"kCSGetRobSummonBeastChipPlayerListRes\"},\"stBody\":{\"stCSGetRobSummonBeastChipPlayerListRes\":{\"iResult\":0,\"stPlayerList\":{\"astRoleInfoList\":[" +
            "{\"ullRoleID\":77,\"szRoleName\":\"Bruno\",\"dwFightValue\":12340,\"chRobType\":3,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1002,\"bRoleType\":1,\"dwLevel\":15}]}," +
            "{\"ullRoleID\":78,\"szRoleName\":\"Carla\",\"dwFightValue\":23450,\"chRobType\":1,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1003,\"bRoleType\":1,\"dwLevel\":15}]}]}}}}");
        GameHost.Tap(Strengthen + "summonGrabInfo/gridList/SunmmonBeastStrengthGrabItem/grab");
        Assert.Contains(GrabPanel + "gridList/SummonGrabItem#3/nameLable \"Carla\"", GameHost.Screen());

        GameServer.Server.SetReply("kCSGetRobSummonBeastChipPlayerListReq", "{\"stHead\":{\"dwCmd\":\"kCSGetRobSummonBeastChipPlayerListRes\"},\"stBody\":{\"stCSGetRobSummonBeastChipPlayerListRes\":{\"iResult\":0,\"stPlayerList\":{\"astRoleInfoList\":[" +
            "{\"ullRoleID\":77,\"szRoleName\":\"Bruno\",\"dwFightValue\":12340,\"chRobType\":3,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1002,\"bRoleType\":1,\"dwLevel\":15}]}]}}}}");
        GameHost.Tap(GrabPanel + "refreshBtn");
        Assert.Equal(2, GameServer.Server.RequestsOf("kCSGetRobSummonBeastChipPlayerListReq").Count);
        Assert.Contains(GrabPanel + "gridList/SummonGrabItem/nameLable \"Bruno\"", GameHost.Screen());
        Assert.DoesNotContain("Carla", GameHost.Screen());
    }

    /// <summary>
    /// Summoning a beast Alice does not own asks for its level 1, plays the fragments' fly and
    /// gives her the beast at level 1 for its fragments; every 5th level plays the fly too.
    /// </summary>
    [Fact]
    public void SummoningANewBeastAndEveryFifthLevelPlayTheFlyAndGiveTheLevel()
    {
        OpenSummon(12, 1000, 1, "{\"dwSummonBeastID\":1,\"dwLevel\":4}", 6, 2);
        GameHost.Tap(Tabs + "rightBtn");
        Assert.DoesNotContain("costMoneyLabel", GameHost.Screen());
        GameHost.Tap(Confirm);
        Assert.Contains("\"dwSummonBeastLevel\":1", GameServer.Server.RequestsOf("CSCMD_SUMMON_BEAST_MIX_REQ")[0].Json);
        Assert.Equal(1u, MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(2).Level);
        Assert.Contains(Strengthen + "materialList/itemList[0]/numLabel \"0/3\"", GameHost.Screen());
        Assert.Contains(Level + "\"Lv.1\"", GameHost.Screen());

        GameHost.Tap(Tabs + "leftBtn");
        GameHost.Tap(Confirm);
        Assert.Contains("\"dwSummonBeastLevel\":5", GameServer.Server.RequestsOf("CSCMD_SUMMON_BEAST_MIX_REQ")[1].Json);
        Assert.Equal(5u, MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(1).Level);
        Assert.Contains(Level + "\"Lv.5\"", GameHost.Screen());
    }

    /// <summary>From the raid tab to Bruno, the only player listed, raided with that reply; then the raid's intro to its end.</summary>
    private static void Raid(string reply)
    {
        OpenRaidTab();
        GameServer.Server.SetReply("kCSGetRobSummonBeastChipPlayerListReq", "{\"stHead\":{\"dwCmd\":\"kCSGetRobSummonBeastChipPlayerListRes\"},\"stBody\":{\"stCSGetRobSummonBeastChipPlayerListRes\":{\"iResult\":0,\"stPlayerList\":{\"astRoleInfoList\":[" +
            "{\"ullRoleID\":77,\"szRoleName\":\"Bruno\",\"dwFightValue\":12340,\"chRobType\":3,\"wRoleNum\":1,\"astRoleList\":[{\"dwResID\":1002,\"bRoleType\":1,\"dwLevel\":15}]}]}}}}");
        GameHost.Tap(Strengthen + "summonGrabInfo/gridList/SunmmonBeastStrengthGrabItem/grab");
        GameServer.Server.SetReply("kCSDoRobSummonBeastChipReq", "{\"stHead\":{\"dwCmd\":\"kCSDoRobSummonBeastChipRes\"},\"stBody\":{\"stCSDoRobSummonBeastChipRes\":" + reply + "}}");
        GameHost.Tap(GrabPanel + "gridList/SummonGrabItem/grabBtn");
        Assert.Contains("/UIRoot/UISummonBeastGrabStart/rightNameLabel \"Bruno\"", GameHost.Screen());
        UnityEngine.Engine.Run(4f);
        GameHost.Settle();
        Assert.DoesNotContain(GrabPanel, GameHost.Screen());
        Assert.DoesNotContain("/UIRoot/UISummonBeastGrabStart/", GameHost.Screen());
    }

    /// <summary>
    /// A raid's reply plays the intro (Alice against Bruno), whose end shows the outcome: a won raid
    /// the fragment taken and its reward boxes, a lost one the fail panel.
    /// </summary>
    [Fact]
    public void ARaidsReplyPlaysTheIntroThenShowsTheOutcome()
    {
        Raid("{\"iResult\":0,\"iRobResult\":0,\"dwSummonChipItemID\":9101,\"stRobSummonBeastChipInfo\":{\"iDoRobTimes\":4,\"iDoRobMaxTimes\":5}," +
            "\"astAwardList\":[{\"wType\":2,\"stGoodsInfo\":{\"stItem\":{\"dwId\":9101,\"dwNum\":1}}},{\"wType\":2,\"stGoodsInfo\":{\"stItem\":{\"dwId\":4001,\"dwNum\":2}}}]}");
        Assert.Contains("/UIRoot/UISummonBeastGrabResult/successPanel/title \"You beat [FF0000]Bruno[-] and took Fire Fox Fragment!\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UISummonBeastGrabResult/successPanel/giftList[0]/modal");
        Assert.Contains("/UIRoot/UISummonBeastGrabResult/successPanel/giftList[1]/dropItem/nameLabel \"Fusion Stone\"", GameHost.Screen());
        Assert.DoesNotContain("/UIRoot/UISummonBeastGrabResult/failPanel", GameHost.Screen());

        Raid("{\"iResult\":0,\"iRobResult\":2,\"dwSummonChipItemID\":9101,\"iFailAwardMoney\":50,\"stRobSummonBeastChipInfo\":{\"iDoRobTimes\":4,\"iDoRobMaxTimes\":5}," +
            "\"stOpponent\":{\"ullRoleID\":77,\"szRoleName\":\"Bruno\",\"dwFightValue\":12340}}");
        Assert.Contains("/UIRoot/UISummonBeastGrabResult/failPanel/describe \"Bruno beat you and sent you 50 gold.\"", GameHost.Screen());
        Assert.DoesNotContain("/UIRoot/UISummonBeastGrabResult/successPanel", GameHost.Screen());
    }
}
