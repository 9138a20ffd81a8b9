/*
 * Tests guild quests at the reception NPC, the item hand-in screen and the quest log.
 * OpenGuildTasks enters the map with the role's task states carried by the task info reply, then
 * opens the NPC task list the way its handler does. Task builds one task entry and OperateReply
 * wraps one in a successful operate reply. Accept, commit and give-up replies therefore set the
 * task's new state, which the tests read back from NewTaskManager together with the screen text
 * and the recorded requests. The tests treat bState 1 as acceptable, 2 as accepted and not yet
 * submitted, 3 as ready to commit and 4 as submitted.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class GuildQuestTests
{
    private const string Npc = "/UIRoot/UIFamilyNPCTaskControl/";

    /// <summary>
    /// Every task built here has dwVersion 1; state is the raw bState value.
    /// </summary>
    private static string Task(int id, int state) => "{\"dwTaskID\":" + id + ",\"dwVersion\":1,\"bState\":" + state + "}";

    /// <summary>
    /// Enters the guild map (guild level 2) with the role's tasks given at login and opens the
    /// reception NPC's guild task list, as taskNPC's handler does.
    /// </summary>
    private static void OpenGuildTasks(params string[] tasks)
    {
        GuildShopTests.EnterGuildMap(1000, delegate
        {
            // The task list is set inside setReplies so it is in place before login, when the task
            // info request is answered.
            GameServer.Server.SetReply("CSCMD_TASK_INFO_REQ", GuildShopTests.Reply("CSCMD_TASK_INFO_RES", "stCSTaskInfoRes", "{\"iResult\":0,\"astTaskInfo\":[" + string.Join(",", tasks) + "]}"));
        });
        MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
        // Enabling the NPC control and hiding the main control is the same pair of steps the shop
        // tests use to open an NPC screen.
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        GameHost.Settle();
        GameHost.Tap(Npc + "familyTaskBtn");
    }

    private static string OperateReply(string res, int id, int state) => GuildShopTests.Reply(res, "stCSTaskOperateRes", "{\"iResult\":0,\"stTaskInfo\":" + Task(id, state) + "}");

    [Fact]
    public void QuickAcceptTakesEveryQuestOfTheGuildsLevel()
    {
        // All three tasks are acceptable, yet the test expects exactly two requests, for 101 and
        // 102. Quick accept takes only the quests of the guild's level (2), as the test name says.
        OpenGuildTasks(Task(101, 1), Task(102, 1), Task(103, 1));
        GameHost.Tap(Npc + "childList/TaskQuickAccept/Btn");
        var sent = GameServer.Server.RequestsOf("CSCMD_TASK_ACCEPT_REQ");
        Assert.Equal(2, sent.Count);
        Assert.Contains("\"dwTaskID\":101,\"dwVersion\":1", sent[0].Json);
        Assert.Contains("\"dwTaskID\":102,\"dwVersion\":1", sent[1].Json);
    }

    [Fact]
    public void QuickAcceptWithNoQuestToAcceptSaysSo()
    {
        // Task 101 is already submitted (4) and 102 has state 0, so none is acceptable: a tip is
        // shown and nothing is sent.
        OpenGuildTasks(Task(101, 4), Task(102, 0));
        GameHost.Tap(Npc + "childList/TaskQuickAccept/Btn");
        Assert.Contains("\"There is no task you can accept now.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TASK_ACCEPT_REQ"));
    }

    private const string Quest = "/UIRoot/UIFamilyTaskControl/";

    [Fact]
    public void AcceptingAQuestFromItsPageSendsItAndGoesBackToTheNpc()
    {
        OpenGuildTasks(Task(101, 1), Task(102, 1));
        // The second row is task 102, whose page shows its name.
        GameHost.Tap(Npc + "childList/TaskItem#2/clickEvent");
        Assert.Contains(Quest + "mTaskName \"Patrol the Courtyard\"", GameHost.Screen());
        GameServer.Server.SetReply("CSCMD_TASK_ACCEPT_REQ", OperateReply("CSCMD_TASK_ACCEPT_RES", 102, 2));
        GameHost.Tap(Quest + "mConfirmAccept");
        // The row sets the current version to 0 on a tap (UITaskItem.ClickChildBtn), so the page asks with version 0.
        Assert.Contains("\"dwTaskID\":102,\"dwVersion\":0", GameServer.Server.RequestsOf("CSCMD_TASK_ACCEPT_REQ")[0].Json);
        Assert.DoesNotContain(Quest + "mTaskName", GameHost.Screen());
        // After accepting, the page closes and the NPC list is shown again with the same row.
        Assert.Contains(Npc + "childList/TaskItem#2/name \"Patrol the Courtyard\"", GameHost.Screen());
        // The reply's bState 2 becomes TASK_STATE_NOT_SUBMIT.
        Assert.Equal(taskState.TASK_STATE_NOT_SUBMIT, MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID(102, 1).curState);
    }

    [Fact]
    public void AnAcceptedHandInQuestOpensTheHandInScreen()
    {
        // Task 101 is accepted (2) and is a hand-in quest. Confirming it requests the hand-in item
        // info and opens the submit control instead of sending a commit.
        OpenGuildTasks(Task(101, 2), Task(102, 1));
        GameHost.Tap(Npc + "childList/TaskItem/clickEvent");
        GameHost.Tap(Quest + "mConfirmAccept");
        Assert.Single(GameServer.Server.RequestsOf("CS_CMD_FAMILY_TASK_ITEM_INFO_REQ"));
        Assert.True(MonoSingleton<UIFamilyManager>.GetInstance().myFamilySubmitTaskControl.controlEnabled);
        Assert.Empty(GameServer.Server.RequestsOf("CSCMD_TASK_COMMIT_REQ"));
    }

    [Fact]
    public void AReachedHandInQuestIsCommitted()
    {
        // In state 3, confirming commits the quest. Unlike the accept, the commit request keeps
        // version 1.
        OpenGuildTasks(Task(101, 3), Task(102, 1));
        GameHost.Tap(Npc + "childList/TaskItem/clickEvent");
        GameServer.Server.SetReply("CSCMD_TASK_COMMIT_REQ", OperateReply("CSCMD_TASK_COMMIT_RES", 101, 4));
        GameHost.Tap(Quest + "mConfirmAccept");
        Assert.Contains("\"dwTaskID\":101,\"dwVersion\":1", GameServer.Server.RequestsOf("CSCMD_TASK_COMMIT_REQ")[0].Json);
        // The commit reply's bState 4 becomes TASK_STATE_GOT_SUBMIT.
        Assert.Equal(taskState.TASK_STATE_GOT_SUBMIT, MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID(101, 1).curState);
    }

    private const string HandIn = "/UIRoot/SubmitFamilyTaskControl/";

    [Fact]
    public void HandingInAnItemSendsItAndCountsTheContribution()
    {
        OpenGuildTasks(Task(101, 1), Task(102, 1));
        GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", GuildShopTests.Reply("CSCMD_BACKPACK_SYNC_RES", "stCSBackpackSyncRes", "{\"iResult\":0,\"astEquipList\":[{\"dwId\":4001,\"dwNum\":1}]}"));
        // The synced backpack holds one item 4001 and none of 2001, which the hand-in rows show as
        // 1 and 0.
        MonoSingleton<BackpackManager>.GetInstance().SyncBackpack();
        // Each hand-in item states its exchange limits and its rewards: 4001 gives 3 contribution
        // and 4 build power.
        GameServer.Server.SetReply("CS_CMD_FAMILY_TASK_ITEM_INFO_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_TASK_ITEM_INFO_RES", "stCSFamilyTaskItemInfoRes",
            "{\"iResult\":0,\"astItem\":[{\"dwItemID\":4001,\"dwExchangLowLimit\":1,\"dwExchangUpLimit\":100,\"dwHelpGong\":3,\"dwBuildPower\":4},{\"dwItemID\":2001,\"dwExchangLowLimit\":1,\"dwExchangUpLimit\":100,\"dwHelpGong\":5,\"dwFamilyMoney\":10}]}"));
        GameHost.Tap(Npc + "sumbmitTask");
        Assert.Contains(HandIn + "listTransform/FamilyShopListItem/numLabel \"1\"", GameHost.Screen());
        Assert.Contains(HandIn + "listTransform/FamilyShopListItem#2/numLabel \"0\"", GameHost.Screen());
        GameHost.Tap(HandIn + "listTransform/FamilyShopListItem");
        GameHost.Tap(HandIn + "confirmPanel/confirmButton");
        // The confirm text takes its 3 contribution and 4 build power from the first item's
        // dwHelpGong and dwBuildPower.
        Assert.Contains("content \"Hand in Fusion Stone x1? You get 3 contribution and the guild 4 build power.\"", GameHost.Screen());
        // The reply's dwHelpGong of 503 is the 500 contribution from the membership reply plus the
        // 3 gained.
        GameServer.Server.SetReply("CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_RES", "stCSFamilyTaskObjExchangeRes", "{\"iResult\":0,\"dwHelpGong\":503,\"dwPutOnNum\":1}"));
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"dwItemID\":4001,\"dwNum\":1", GameServer.Server.RequestsOf("CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ")[0].Json);
        Assert.Contains("tipsLabel \"Handed in: 3 contribution gained.\"", GameHost.Screen());
        Assert.Contains(HandIn + "helpGongLabel \"503\"", GameHost.Screen());
        // Handing in the only 4001 held lowers its count to 0.
        Assert.Contains(HandIn + "listTransform/FamilyShopListItem/numLabel \"0\"", GameHost.Screen());
    }

    [Fact]
    public void TheHandInScreenShowsTheContributionOfTheGuildsData()
    {
        OpenGuildTasks(Task(101, 1), Task(102, 1));
        GameHost.Tap(Npc + "sumbmitTask");
        // The 500 is the dwContribution that EnterGuildMap's membership reply gives.
        Assert.Contains(HandIn + "helpGongLabel \"500\"", GameHost.Screen());
    }

    private const string Log = "/UIRoot/UITaskInfoTabControl/";

    /// <summary>Closes the task NPC and opens the quest log with the map's award button.</summary>
    private static void OpenQuestLog()
    {
        // The task NPC is closed first, so the map's award button can be reached.
        GameHost.Tap(Npc + "backBtn2");
        GameHost.Tap("/UIRoot/UIFamilyMapMainControl/awardBtn");
    }

    [Fact]
    public void TheQuestLogListsAnAcceptedQuestAndGivesItUp()
    {
        OpenGuildTasks(Task(101, 2), Task(102, 1));
        OpenQuestLog();
        // Only the accepted task 101 is listed; task 102, which is merely acceptable, does not
        // appear.
        Assert.Contains(Log + "taskList/FamilyTaskListChildrenItem/title \"Firewood for the Hall\"", GameHost.Screen());
        Assert.DoesNotContain("\"Patrol the Courtyard\"", GameHost.Screen());
        GameServer.Server.SetReply("CSCMD_TASK_GIVEUP_REQ", OperateReply("CSCMD_TASK_GIVEUP_RES", 101, 1));
        GameHost.Tap(Log + "mBtnGiveUpTask");
        Assert.Contains("\"dwTaskID\":101,\"dwVersion\":1", GameServer.Server.RequestsOf("CSCMD_TASK_GIVEUP_REQ")[0].Json);
        Assert.DoesNotContain("FamilyTaskListChildrenItem", GameHost.Screen());
        // The give-up reply's bState 1 becomes TASK_STATE_CAN_ACCEPT, and the task leaves the log.
        Assert.Equal(taskState.TASK_STATE_CAN_ACCEPT, MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID(101, 1).curState);
    }

    [Fact]
    public void TheQuestLogFoldsGroupsAndOnlyTheGuildTabIsOpen()
    {
        OpenGuildTasks(Task(101, 2), Task(102, 1));
        OpenQuestLog();
        // The second root item is the guild group; closing it hides its child rows and opening it
        // shows them again.
        GameHost.Tap(Log + "taskList/FamilyTaskListRootItem#2/closeEventListener");
        Assert.DoesNotContain("FamilyTaskListChildrenItem", GameHost.Screen());
        GameHost.Tap(Log + "taskList/FamilyTaskListRootItem#2/openEventListener");
        Assert.Contains(Log + "taskList/FamilyTaskListChildrenItem/title \"Firewood for the Hall\"", GameHost.Screen());
        GameHost.Tap(Log + "mBtnMaster");
        // The other quest-log tab answers with the "not open" tip, so only the guild tab works.
        Assert.Contains("tipsLabel \"" + Localization.instance.Get("TASK_SYSTEM_NOT_OPEN") + "\"", GameHost.Screen());
        GameHost.Tap(Log + "mBackBtn");
        Assert.Contains("/UIRoot/UIFamilyMapMainControl/awardBtn", GameHost.Screen());
    }

    [Fact]
    public void HandingInNoneOfAnItemIsRefusedAndTheRulesExplainTheNpc()
    {
        OpenGuildTasks(Task(101, 1), Task(102, 1));
        GameServer.Server.SetReply("CS_CMD_FAMILY_TASK_ITEM_INFO_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_TASK_ITEM_INFO_RES", "stCSFamilyTaskItemInfoRes",
            "{\"iResult\":0,\"astItem\":[{\"dwItemID\":2001,\"dwExchangLowLimit\":1,\"dwExchangUpLimit\":100,\"dwHelpGong\":5,\"dwFamilyMoney\":10}]}"));
        GameHost.Tap(Npc + "sumbmitTask");
        GameHost.Tap(HandIn + "listTransform/FamilyShopListItem");
        // With none held, + sets the amount to the 0 held.
        GameHost.Tap(HandIn + "confirmPanel/addBtn");
        Engine.Run(3f);
        GameHost.Settle();
        GameHost.Tap(HandIn + "confirmPanel/confirmButton");
        // An amount of 0 is refused with a tip before any exchange request is sent.
        Assert.Contains("tipsLabel \"Choose how many to hand in.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ"));

        GameHost.Tap(HandIn + "closeButton");
        // The rules button on the NPC shows the FAMILY_NPC_TASK_DETAIL text.
        GameHost.Tap(Npc + "btnDetail");
        Assert.Contains("UICommonRuleControl/contentLabel \"" + Localization.instance.Get("FAMILY_NPC_TASK_DETAIL") + "\"", GameHost.Screen());
    }
}
