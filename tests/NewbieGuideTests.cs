using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;
using Xunit;

public class NewbieGuideTests
{
    private static UINewbieGuideModalControl Modal
    {
        get { return MonoSingleton<UINewbieGuideManager>.GetInstance().modalControl; }
    }

    /// <summary>Adds a step the way the guide's control does: through the delegate set at launch, on the control's object.</summary>
    private static NewbieGuideBaseScript StartStep(NewbieGuideScriptType type, uint id)
    {
        NewbieGuideScriptControl control = MonoSingleton<NewbieGuideManager>.GetInstance().GetComponentInChildren<NewbieGuideScriptControl>();
        NewbieGuideBaseScript script = NewbieGuideManager.addScriptDelegate(type, control.gameObject);
        NewbieGuideScriptConf conf = new NewbieGuideScriptConf();
        conf.dwID = id;
        conf.wType = (ushort)type;
        conf.bShowArrow = 1;
        script.StartScript(control, conf);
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
        Assert.Same(friendButton, Modal.clickRegion);
        Assert.Same(friendButton, Modal.arrowTarget);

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
        Assert.False(step.initialized);

        UIMessageBox box = MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("Welcome");
        GameHost.Settle();
        Assert.True(step.initialized);
        Assert.Same(box.confirmButton, Modal.clickRegion);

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
        GameObject confirm = Modal.clickRegion;
        Assert.NotNull(confirm);

        UIEventListener.Get(confirm).onClick(confirm);
        GameHost.Settle();
        Assert.True(step.isCompleted);
        Assert.False(Modal.controlEnabled);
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
        Assert.Equal(Enum.GetValues(typeof(NewbieGuideScriptType)).Length, classes.Count);
        Assert.IsType<NewbieGuideClickAwakeScript>(NewbieGuideScriptFactory.AddScript(NewbieGuideScriptType.ClickLeaderAdvanceConfirm, go));

        int before = go.GetComponents<NewbieGuideBaseScript>().Length;
        Assert.Null(NewbieGuideScriptFactory.AddScript((NewbieGuideScriptType)60000, go));
        Assert.Equal(before, go.GetComponents<NewbieGuideBaseScript>().Length);
    }
}
