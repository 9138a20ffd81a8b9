using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class TeamPveTests
{
    private const string Activity = "/UIRoot/UITeamActivityControl/";
    private const string Main = "/UIRoot/UITeamPveMapMainControl/";

    private const string JoinReply = "{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_APPLY_JOIN_RES\"},\"stBody\":{\"stCSApplyJoinMultiPveRes\":{\"bResult\":0,\"dwHeartBeaTick\":5}}}";

    /// <summary>Alice (a warrior, character 1001) logs in and opens the hall's team activities.</summary>
    private static void OpenTeamActivities()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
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

    private static string Fight(int result)
    {
        return "{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_RES\"},\"stBody\":{\"stCSTeamPveFightSmallMonsterRes\":{\"iResult\":" + result + ",\"bPosNum\":0}}}";
    }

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
        Assert.DoesNotContain(Activity + "sectionBtns[2]", list);

        GameServer.Server.SetReply("CSCMD_TEAM_PVE_APPLY_JOIN_REQ", JoinReply);
        GameHost.Tap(Activity + "sectionBtns[1]");
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_APPLY_JOIN_REQ"));
        Assert.Equal("TeamPveMapState", TopState());
        Assert.Equal(2, TeamPVEManager.GetInstance().mSelectBossIndex);
        string screen = GameHost.Screen();
        Assert.Contains(Main + "attackBtn [tap]", screen);
        Assert.Contains(Main + "gatherBtn [tap]", screen);
        Assert.DoesNotContain(Activity, screen);
        Assert.Equal(new Vector3(40f, 0f, 0f), LeaderCharacterManager.GetInstance().GetLeaderActorGO().transform.position);
        Assert.Null(GameObject.Find("UILoadingRoot"));
    }

    [Fact]
    public void AttackingNextToASmallMonsterAsksToFightItAndTheFightLoadsOnlyWhenAllowed()
    {
        EnterTeamMap();
        GameServer.Server.SetReply("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ", Fight(1));
        GameHost.Tap(Main + "attackBtn");
        Assert.Contains("\"bPosNum\":0", GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ")[0].Json);
        Assert.Single(GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ"));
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
        int before = GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count;
        Engine.Run(11f);
        Assert.Equal(before + 2, GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count);
    }

    [Fact]
    public void TheMapsEndTakesTheMapDownAndStopsTheHeartbeat()
    {
        EnterTeamMap();
        GameServer.Server.Push("{\"stHead\":{\"dwCmd\":\"CSCMD_TEAM_PVE_END_NTF\"},\"stBody\":{\"stCSTeamPveEndNtf\":{\"bResult\":1}}}");
        GameHost.Settle();
        Assert.False(MonoSingleton<TeamPveMapManager>.HasInstance());
        int before = GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count;
        Engine.Run(11f);
        Assert.Equal(before, GameServer.Server.RequestsOf("CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ").Count);
    }

    [Fact]
    public void WhenTheTimeIsUpTheResultShowsAndItsConfirmGoesBackToTheHall()
    {
        EnterTeamMap();
        TeamPVEManager.GetInstance().isTimeOut = true;
        GameHost.Settle();
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UITeamPveEvaluationControl/resultLabel \"Time is up.\"", screen);
        Assert.DoesNotContain(Main + "buzheng", screen);

        GameHost.Tap("/UIRoot/UITeamPveEvaluationControl/confirmBtn");
        Assert.Equal("HallState", TopState());
        Assert.Contains("/UIRoot/UIHallMainControl/TeamActivityBtn [tap]", GameHost.Screen());
    }
}
