/*
 * Exercises the newbie guide through the game host. Single steps are started directly on the
 * guide's script control and checked against the modal control, which lights up one click region
 * and arrow target. Other tests start a whole guide and let a broken step run into its timeout,
 * check the step factory over every step type, and have a freshly created role's first hall visit
 * run the sign-in guide. All state sits in shared MonoSingleton and Singleton managers, so each
 * test first enters the hall or starts the host, and actions are followed by GameHost.Settle
 * before anything is asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;
using Xunit;

public class NewbieGuideTests
{
    /// <summary>
    /// Read afresh from the guide UI manager on each use, so asserts always see the modal control
    /// of the current instance rather than one captured before the hall was entered.
    /// </summary>
    private static UINewbieGuideModalControl Modal
    {
        get { return MonoSingleton<UINewbieGuideManager>.GetInstance().modalControl; }
    }

    /// <summary>Adds a step the way the guide's control does: through the delegate set at launch, on the control's object.</summary>
    private static NewbieGuideBaseScript StartStep(NewbieGuideScriptType type, uint id)
    {
        NewbieGuideScriptControl control = MonoSingleton<NewbieGuideManager>.GetInstance().GetComponentInChildren<NewbieGuideScriptControl>();
        // The delegate adds the step component to the control's own game object; the conf built
        // below then stands in for what a loaded guide would pass to it.
        NewbieGuideBaseScript script = NewbieGuideManager.addScriptDelegate(type, control.gameObject);
        NewbieGuideScriptConf conf = new NewbieGuideScriptConf();
        conf.dwID = id;
        conf.wType = (ushort)type;
        // Set to 1 so the step shows its arrow, which the first test checks through arrowTarget.
        conf.bShowArrow = 1;
        script.StartScript(control, conf);
        // Callers read initialized right after this returns, so pending work is settled here
        // first.
        GameHost.Settle();
        return script;
    }

    [Fact]
    public void AHallStepLightsUpItsButtonAndATapOnItCompletesTheStepAndOpensTheScreen()
    {
        GameHost.EnterHall();
        GameObject friendButton = MonoSingleton<UIHallManager>.GetInstance().mainControl.friendButton;
        NewbieGuideBaseScript step = StartStep(NewbieGuideScriptType.ClickHallFriendTabbar, 7);
        Assert.True(step.initialized);
        Assert.True(Modal.controlEnabled);
        // The friend button is both the only tappable region and the arrow target.
        Assert.Same(friendButton, Modal.clickRegion);
        Assert.Same(friendButton, Modal.arrowTarget);

        // The tap reaches the button's own handler as well as the guide: besides completing the
        // step it switches the hall to the friend view.
        GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
        Assert.True(step.isCompleted);
        Assert.False(Modal.controlEnabled);
        Assert.Equal(UIHallManager.ViewType.Friend, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
    }

    [Fact]
    public void TheMessageConfirmStepWaitsForTheBoxThenItsConfirmCompletesIt()
    {
        GameHost.EnterHall();
        NewbieGuideBaseScript step = StartStep(NewbieGuideScriptType.ClickMessageBox3Confirm, 8);
        // With no message box on screen the step has no target, so it stays uninitialized instead
        // of failing.
        Assert.False(step.initialized);

        UIMessageBox box = MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("Welcome");
        GameHost.Settle();
        Assert.True(step.initialized);
        // Only once the box is shown and settled does the step find its confirm button and light
        // it.
        Assert.Same(box.confirmButton, Modal.clickRegion);

        // The box lives under UICommonManager, so its click handler is invoked directly rather
        // than tapped by path; closing the box is checked too.
        UIEventListener.Get(box.confirmButton).onClick(box.confirmButton);
        GameHost.Settle();
        Assert.True(step.isCompleted);
        Assert.False(Modal.controlEnabled);
        Assert.False(MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.controlEnabled);
    }

    [Fact]
    public void TheWelcomeStepPopsUpTheWelcomeBoxWhoseConfirmCompletesIt()
    {
        GameHost.EnterHall();
        NewbieGuideBaseScript step = StartStep(NewbieGuideScriptType.NewbieGuidePopupWelcomePanel, 9);
        Assert.True(step.initialized);
        // The welcome step creates its own box, so its confirm button is only known from the
        // modal's click region.
        GameObject confirm = Modal.clickRegion;
        Assert.NotNull(confirm);

        UIEventListener.Get(confirm).onClick(confirm);
        GameHost.Settle();
        Assert.True(step.isCompleted);
        Assert.False(Modal.controlEnabled);
    }

    [Fact]
    public void AStepWhoseTargetIsMissingReportsItsErrorAndTheGuideIsGivenUpAfterTheTimeOut()
    {
        GameHost.EnterHall();
        NewbieGuideManager guides = MonoSingleton<NewbieGuideManager>.GetInstance();
        NewbieGuideScriptControl control = guides.GetComponentInChildren<NewbieGuideScriptControl>();
        NewbieGuideConf guide = new NewbieGuideConf();
        guide.dwID = 2;
        guide.ScriptIds = new uint[] { 102, 104 };
        // The guide runs its two scripts in array order: 102 first, then 104.
        control.StartGuide(guide);
        GameHost.Settle();
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        // Console.Error is captured to read the step's error report, and restored in finally so a
        // failing tap leaves no later test writing into this StringWriter.
        Console.SetError(log);
        try
        {
            // This tap completes step 102; step 104 then starts, cannot find its target and logs
            // the error with its ID and class.
            GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("Error: [NewbieGuide 104 NewbieGuideClickDailyTaskAward]", log.ToString());
        Assert.False(control.currentScript.initialized);
        Assert.True(guides.isNewbieGuiding);
        // The guide is still running but the modal is off, so the hall stays tappable while the
        // broken step waits.
        Assert.False(Modal.controlEnabled);

        // Running 10.5 seconds of engine time passes the timeout: the guide is dropped with 102
        // kept as complete, while 104 and guide 2 stay incomplete.
        Engine.Run(10.5f);
        Assert.False(guides.isNewbieGuiding);
        Assert.Null(control.currentScript);
        Assert.True(guides.IsScriptComplete(102));
        Assert.False(guides.IsScriptComplete(104));
        Assert.False(guides.IsGuideComplete(2));
        GameHost.Tap("/UIRoot/UIFriendMgrControl/backButton");
        // The back button now behaves normally and leads to the social view.
        Assert.Equal(UIHallManager.ViewType.Social, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
    }

    [Fact]
    public void TheFactoryGivesEachStepTypeItsOwnStepAndNothingForAnUnknownType()
    {
        GameObject go = new GameObject("steps");
        HashSet<Type> classes = new HashSet<Type>();
        foreach (NewbieGuideScriptType type in Enum.GetValues(typeof(NewbieGuideScriptType)))
        {
            NewbieGuideBaseScript script = NewbieGuideScriptFactory.AddScript(type, go);
            Assert.True(script != null, "no step for " + type);
            Assert.Same(go, script.gameObject);
            classes.Add(script.GetType());
        }
        // One distinct class per enum value means no two step types share a class.
        Assert.Equal(Enum.GetValues(typeof(NewbieGuideScriptType)).Length, classes.Count);
        Assert.IsType<NewbieGuideClickAwakeScript>(NewbieGuideScriptFactory.AddScript(NewbieGuideScriptType.ClickLeaderAdvanceConfirm, go));

        int before = go.GetComponents<NewbieGuideBaseScript>().Length;
        // A value outside the enum yields null and adds no component; the component count is
        // compared before and after.
        Assert.Null(NewbieGuideScriptFactory.AddScript((NewbieGuideScriptType)60000, go));
        Assert.Equal(before, go.GetComponents<NewbieGuideBaseScript>().Length);
    }

    /// <summary>A new role (Bob, who has not passed the newbie dungeon) is created and logs in for the first time today.</summary>
    private static void CreateNewRole()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        // The role list reply must be set before entering the game, since that tap requests it.
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#2");
        GameHost.Tap("/UIRoot/CreateRoleControl/m_CreateRolePanel/mRoleBtnList[1]");
        GameHost.Tap("/UIRoot/CreateRoleControl/nextStepButton");
        // Both replies are queued before the name is confirmed, because that confirm sends the
        // create request and then the login; the login reply marks the newbie dungeon as not
        // passed and this as the first login today.
        GameServer.Server.SetReply("CMD_CREATETROLE_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_CREATETROLE_RES\"},\"stBody\":{\"stCSCreatetRoleRes\":{\"iResult\":0,\"ullRoleID\":43,\"wLevel\":1,\"dwResJobID\":1002}}}");
        GameServer.Server.SetReply("CMD_ROLE_LOGIN_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":0,\"bIsFirstTimeLoginToday\":1}}}");
        Assert.True(UIScreenReader.Type("/UIRoot/RoleCustomControl/nameInput", "Bob"));
        GameHost.Tap("/UIRoot/RoleCustomControl/confirmButton");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Equal("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void ANewRolesFirstHallVisitRunsTheSignInGuideOneLitButtonAtATime()
    {
        CreateNewRole();
        NewbieGuideManager guides = MonoSingleton<NewbieGuideManager>.GetInstance();
        Assert.True(guides.isNewbieGuiding);
        // The guide begins on the task info tab's close button, lit as both click region and arrow
        // target.
        GameObject close = Singleton<UIHallManagerRegister>.GetInstance().taskInfoTabControl.GetNewbieGuideCloseButton();
        Assert.Same(close, Modal.clickRegion);
        Assert.Same(close, Modal.arrowTarget);
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UITaskInfoTabControl/closeButton \"Close\" [tap]", screen);
        Assert.DoesNotContain("/UIRoot/UITaskInfoTabControl/tabBar/list[0] [tap]", screen);
        // Only the lit button is marked [tap]; UIScreenReader.Tap returns false for the tab bar
        // item under the modal.
        Assert.False(UIScreenReader.Tap("/UIRoot/UITaskInfoTabControl/tabBar/list[0]"));

        GameHost.Tap("/UIRoot/UITaskInfoTabControl/closeButton");
        // Closing completes script 101, returns to the default view and moves the light to the
        // friend button; the task button stays blocked.
        Assert.True(guides.IsScriptComplete(101));
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Same(MonoSingleton<UIHallManager>.GetInstance().mainControl.friendButton, Modal.clickRegion);
        Assert.False(UIScreenReader.Tap("/UIRoot/UIHallMainControl/taskButton"));

        GameHost.Tap("/UIRoot/UIHallMainControl/friendButton");
        Assert.Equal(UIHallManager.ViewType.Friend, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIFriendMgrControl/backButton \"Back\" [tap]", GameHost.Screen());
        GameHost.Tap("/UIRoot/UIFriendMgrControl/backButton");
        // The back button ends guide 1; the modal goes off and the task button is tappable again.
        Assert.True(guides.IsGuideComplete(1));
        Assert.False(guides.isNewbieGuiding);
        Assert.False(Modal.controlEnabled);
        Assert.Contains("/UIRoot/UIHallMainControl/taskButton [tap]", GameHost.Screen());
    }
}
