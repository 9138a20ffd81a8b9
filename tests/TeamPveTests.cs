/*
 * Drives the team PvE flow end to end through GameHost taps and GameServer scripted replies and
 * pushes, then checks the screen text, the root state machine's top state, the recorded requests
 * and manager fields. Helpers chain: OpenTeamActivities signs in and opens the hall's team list,
 * EnterTeamMap joins the first map on top of that, and the tests build on either. Each reply is
 * registered with SetReply before the tap that sends its request. Fight and Package build the JSON
 * envelopes of head command plus named body that the scripted server returns or pushes.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class TeamPveTests
{
    /// <summary>
    /// Path prefixes that screen entries and tap targets are matched against; Screen lines read as
    /// a path followed by a quoted label or a [tap] marker.
    /// </summary>
    private const string Activity = "/UIRoot/UITeamActivityControl/";
    private const string Main = "/UIRoot/UITeamPveMapMainControl/";

    /// <summary>
    /// Join reply with bResult 0; its dwHeartBeaTick of 5 is the interval the heartbeat test counts
    /// against.
    /// </summary>
    private const string JoinReply = "{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_APPLY_JOIN_RES\"},\"stBody\":{\"stCSApplyJoinMultiPveRes\":{\"bResult\":0,\"dwHeartBeaTick\":5}}}";

    /// <summary>Alice (a warrior, character 1001) logs in and opens the hall's team activities.</summary>
    private static void OpenTeamActivities()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        // Both replies here are set before the tap that sends their request, so the reply is
        // waiting when the request is sent.
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameHost.Tap("/UIRoot/UIHallMainControl/TeamActivityBtn");
    }

    /// <summary>Alice enters the first team map (Goblin Valley, Stone Troll).</summary>
    private static void EnterTeamMap()
    {
        OpenTeamActivities();
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_APPLY_JOIN_REQ", JoinReply);
        GameHost.Tap(Activity + "sectionBtns[0]");
    }

    /// <summary>
    /// Small-monster fight reply; the tests show iResult 0 entering the battle and 1 being refused
    /// with a tip.
    /// </summary>
    private static string Fight(int result)
    {
        return "{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_RES\"},\"stBody\":{\"stCSTeamPveFightSmallMonsterRes\":{\"iResult\":" + result + ",\"bPosNum\":0}}}";
    }

    /// <summary>
    /// Tests compare this against TeamPveMapState, BattleState and HallState to see where a step
    /// left the player.
    /// </summary>
    private static string TopState()
    {
        return MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName();
    }

    [Fact]
    public void TheHallsTeamButtonListsTheTeamMapsAndEnteringOneJoinsAndShowsTheMap()
    {
        OpenTeamActivities();
        string list = GameHost.Screen();
        Assert.Contains(Activity + "sectionLabels[0] \"Goblin Valley Stone Troll\"", list);
        Assert.Contains(Activity + "sectionLabels[1] \"Goblin Valley Frost Wyrm\"", list);
        // Only two maps are listed, so no button exists at index 2.
        Assert.DoesNotContain(Activity + "sectionBtns[2]", list);

        GameServer.Server.SetReply("CSCMD_TEAM_PVE_APPLY_JOIN_REQ", JoinReply);
        GameHost.Tap(Activity + "sectionBtns[1]");
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_APPLY_JOIN_REQ"));
        Assert.Equal("TeamPveMapState", TopState());
        // Tapping the second button (index 1) leaves mSelectBossIndex at 2.
        Assert.Equal(2, TeamPVEManager.GetInstance().mSelectBossIndex);
        string screen = GameHost.Screen();
        Assert.Contains(Main + "attackBtn [tap]", screen);
        Assert.Contains(Main + "gatherBtn [tap]", screen);
        Assert.DoesNotContain(Activity, screen);
        // Entering places the leader at (40, 0, 0), and no loading root is left behind.
        Assert.Equal(new Vector3(40f, 0f, 0f), LeaderCharacterManager.GetInstance().GetLeaderActorGO().transform.position);
        Assert.Null(GameObject.Find("UILoadingRoot"));
    }

    [Fact]
    public void AttackingNextToASmallMonsterAsksToFightItAndTheFightLoadsOnlyWhenAllowed()
    {
        EnterTeamMap();
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ", Fight(1));
        GameHost.Tap(Main + "attackBtn");
        // The request names position 0 through bPosNum.
        Assert.Contains("\"bPosNum\":0", GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ")[0].Json);
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ"));
        // A refused fight sends one request, shows the bubble tip and stays on the map.
        Assert.Contains("/UICommonManager/UIBubbleLoopTipsControl/tipsLabel \"That monster cannot be fought now.\"", GameHost.Screen());
        Assert.Equal("TeamPveMapState", TopState());

        GameServer.Server.SetReply("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ", Fight(0));
        GameHost.Tap(Main + "attackBtn");
        Assert.Equal(2, GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ").Count);
        Assert.Equal("BattleState", TopState());
        Assert.Equal(9001, MonoSingleton<DungeonMgr>.GetInstance().CurDungeon.DungeonID);
        Assert.Equal(DungeonEnterType.TEAMPVE, MonoSingleton<DungeonMgr>.GetInstance().CurDungeon.enterType);
        Assert.True(MonoSingleton<TeamPveMapManager>.HasInstance());
    }

    [Fact]
    public void TheMapSendsAHeartbeatEachIntervalTheJoinReplyGives()
    {
        EnterTeamMap();
        // Counted after entering so that heartbeats already sent on entry are not included.
        int before = GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count;
        // With the 5-second interval from the join reply, 11 seconds passes the 5 and 10 second
        // marks, so exactly two more heartbeats are expected.
        Engine.Run(11f);
        Assert.Equal(before + 2, GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count);
    }

    [Fact]
    public void TheMapsEndTakesTheMapDownAndStopsTheHeartbeat()
    {
        EnterTeamMap();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_END_NTF\"},\"stBody\":{\"stCSTeamPveEndNtf\":{\"bResult\":1}}}");
        // Settle lets the pushed end notice be handled before the checks.
        GameHost.Settle();
        Assert.False(MonoSingleton<TeamPveMapManager>.HasInstance());
        int before = GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count;
        // Running past two intervals with an unchanged count shows the heartbeat stopped along
        // with the map manager.
        Engine.Run(11f);
        Assert.Equal(before, GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count);
    }

    [Fact]
    public void WhenTheTimeIsUpTheResultShowsAndItsConfirmGoesBackToTheHall()
    {
        EnterTeamMap();
        // The time-out flag is set straight on the manager; Settle then lets the evaluation screen
        // react to it.
        TeamPVEManager.GetInstance().isTimeOut = true;
        GameHost.Settle();
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UITeamPveEvaluationControl/resultLabel \"Time is up.\"", screen);
        Assert.DoesNotContain(Main + "buzheng", screen);

        GameHost.Tap("/UIRoot/UITeamPveEvaluationControl/confirmBtn");
        Assert.Equal("HallState", TopState());
        Assert.Contains("/UIRoot/UIHallMainControl/TeamActivityBtn [tap]", GameHost.Screen());
    }

    /// <summary>
    /// The fields argument is spliced in raw, so it must already be valid JSON members without
    /// enclosing braces.
    /// </summary>
    private static string Package(string cmd, string body, string fields)
    {
        return "{\"stHead\":{\"dwCmd\":\"" + cmd + "\"},\"stBody\":{\"" + body + "\":{" + fields + "}}}";
    }

    /// <summary>Wins the fight being fought: its one enemy dies, and the result screen shows.</summary>
    private static void WinTheFight()
    {
        Actor enemy = new GameObject("enemy").AddComponent<Actor>();
        enemy.ActorType = Actor.EActorType.MONSTER_ACTOR;
        // Settle runs once after the enemy is added and once after it dies, so each change is
        // handled before the next.
        GameHost.Settle();
        enemy.DeadNow();
        GameHost.Settle();
    }

    [Fact]
    public void AfterTheFightThePlayerIsBackOnTheMapWhereTheCrystalsCallTheBossAndTheBossMatchIsAskedFor()
    {
        OpenTeamActivities();
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_APPLY_JOIN_REQ", JoinReply);
        GameHost.Tap(Activity + "sectionBtns[1]");
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ", Fight(0));
        GameHost.Tap(Main + "attackBtn");
        WinTheFight();

        // The reply is an array whose second element is the monster-result notice for role 42 at
        // position 0.
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_EXIT_SMALL_DUNGEON_REQ", "[null," + Package("CSCMD_TEAM_PVE_MONSTER_RESULT_NTF", "stCSTeamPveMonsterResultNtf", "\"ullRoleID\":42,\"bPosNum\":0,\"bFightResult\":1,\"bObjID\":0,\"bObjType\":0") + "]");
        GameHost.Tap("/UIRoot/UIBattleEvaluationControl/nextBtn");
        Assert.Equal("TeamPveMapState", TopState());
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_EXIT_SMALL_DUNGEON_REQ"));
        // Still one join request: returning from the fight puts the player back on the map without
        // joining again.
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_APPLY_JOIN_REQ"));
        Assert.Contains(Main + "attackBtn [tap]", GameHost.Screen());
        Assert.Equal(new Vector3(40f, 0f, 0f), LeaderCharacterManager.GetInstance().GetLeaderActorGO().transform.position);
        GameObject boss = TeamPveMapManager.GetInstance().bossGo;
        // The boss starts hidden and is expected to appear only once a crystal is opened.
        Assert.False(boss.activeSelf);

        GameServer.Server.SetReply("CSCMD_TEAM_PVE_START_OPEN_OBJ_REQ", Package("CSCMD_TEAM_PVE_START_OPEN_OBJ_RES", "stCSTeamPveStartOpenObjRes", "\"iResult\":0"));
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_OPEN_OBJ_REQ", "[" + Package("CSCMD_TEAM_PVE_OPEN_OBJ_RES", "stCSTeamPveOpenObjRes", "\"iResult\":0") + "," + Package("CSCMD_TEAM_PVE_OBJ_OPENED_NTF", "stCSTeamPveObjOpenedNtf", "\"ullRoleID\":42,\"bClientPos\":0,\"bObjType\":0") + "]");
        GameHost.Tap(Main + "gatherBtn");
        // Four seconds of engine time pass between the gather tap and the open request, which is
        // sent by then.
        Engine.Run(4f);
        GameHost.Settle();
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_OPEN_OBJ_REQ"));
        Assert.Contains(Main + "callShuiJingLabel \"1\"", GameHost.Screen());
        Assert.True(boss.activeSelf);
        // The first gather tap only opens a crystal; no boss-match request is sent yet.
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_REQ"));

        // A nonzero bResult makes the second gather tap end in the refusal tip rather than a
        // match.
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_REQ", Package("CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_RAS", "stCSTeamPveWetherCanStartMatrixRes", "\"bResult\":13"));
        GameHost.Tap(Main + "gatherBtn");
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_REQ"));
        Assert.Contains("/UICommonManager/UIBubbleLoopTipsControl/tipsLabel \"The boss cannot be fought yet.\"", GameHost.Screen());
    }

    [Fact]
    public void ATeammateWhoEntersIsMadeOnTheMapAndListedAndWhenErasedIsShownOffline()
    {
        EnterTeamMap();
        // Bob, role 77, is a leader using resource 1001 at level 5; the scene position is passed
        // as given.
        GameServer.Server.Push(Package("CSCMD_TEAM_PVE_PLAYER_INFO_NTF", "stCSTeamPveMyPlayerInfoToOtherNtf", "\"stPlayerBriefInfo\":{\"bIsLeader\":1,\"stBriefInfo\":" +
            "{\"stBaseRoleInfo\":{\"ullCurRoleID\":77,\"szRoleName\":\"Bob\",\"stBriefAttrInfo\":{\"astInfo\":[{\"ullPileID\":1,\"dwNum\":1,\"astInfo\":[{\"dwResID\":1001,\"dwLevel\":5}]}]}},\"stScenePos\":{\"x\":38000,\"z\":2000}}}"));
        GameHost.Settle();
        Assert.NotNull(Object.FindObjectOfType<OtherPlayerMovement>());
        // While Bob is present, his status label shows his name followed by a space.
        Assert.Contains(Main + "memberStatusLabel \"Bob \"", GameHost.Screen());

        GameServer.Server.Push(Package("CSCMD_TEAM_PVE_ERASE_PLAYER_NTF", "stCSTeamPveBattleErasePlayerNtf", "\"ullRoleID\":77"));
        GameHost.Settle();
        // Erasing role 77 removes his movement object, adds an offline notice and changes his
        // label to offline.
        Assert.Null(Object.FindObjectOfType<OtherPlayerMovement>());
        string screen = GameHost.Screen();
        Assert.Contains("Bob went offline.", screen);
        Assert.Contains(Main + "memberStatusLabel \"Bob offline\"", screen);
    }
}
