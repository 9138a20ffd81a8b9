using Assets.Scripts.Common;
using Deploy;
using Xunit;

public class HeroTests
{
    /// <summary>Alice (entry 0) with two teammates, an archer and a priest.</summary>
    private const string LoginWithHeroes = "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1," +
        "\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwResID\":1001,\"dwLevel\":12}," +
        "{\"ullRoleID\":501,\"dwResID\":1002,\"dwLevel\":5},{\"ullRoleID\":502,\"dwResID\":1003,\"dwLevel\":7}]}}}}";

    /// <summary>From the start to the formation screen with Alice and her two teammates.</summary>
    private static void OpenDeploy()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", LoginWithHeroes);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        GameHost.Tap("/UIRoot/UIHallMainControl/deployButton");
    }

    /// <summary>The hall's deploy button shows the formation's five slots.</summary>
    [Fact]
    public void TheDeployButtonOpensTheFormationSlots()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/deployButton");
        string screen = GameHost.Screen();
        Assert.Equal(UIHallManager.ViewType.Deploy, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIDeployControl/upgradeButton[4] [tap]", screen);
        Assert.DoesNotContain("/UIRoot/UIHallMainControl/deployButton", screen);
    }

    /// <summary>A hero tapped in the list goes to the slot tapped next; picking the slot shows its delete button, which takes it off again.</summary>
    [Fact]
    public void AHeroIsPlacedFromTheListAndTakenOff()
    {
        OpenDeploy();
        Assert.Contains(List + "#2/levelLbl \"Lv.5\"", GameHost.Screen());
        GameHost.Tap(List + "#2/clickBtn");
        GameHost.Tap("/DeployModifer/mPosTran[1]");
        Deploy.Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        Assert.Equal(1, deploy.GetRolePos(501));
        Assert.DoesNotContain("\"Lv.5\"", GameHost.Screen());

        GameHost.Tap("/DeployModifer/mPosTran[1]");
        GameHost.Tap("/UIRoot/UIDeployControl/delButton[1]");
        Assert.Equal(-1, deploy.GetRolePos(501));
        Assert.Contains("\"Lv.5\"", GameHost.Screen());
    }

    /// <summary>A slot tapped in the formation is picked; the list's delete button takes its hero off.</summary>
    [Fact]
    public void TheListDeleteButtonTakesOffThePickedSlot()
    {
        OpenDeploy();
        GameHost.Tap(List + "/clickBtn");
        GameHost.Tap("/DeployModifer/mPosTran[3]");
        Deploy.Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        Assert.Equal(3, deploy.GetRolePos(502));
        GameHost.Tap("/DeployModifer/mPosTran[3]");
        GameHost.Tap("/UIRoot/UICharacterListControl/btnDel");
        Assert.Equal(-1, deploy.GetRolePos(502));
    }

    /// <summary>Without multiple formations open on the server, the type button only says it is coming soon.</summary>
    [Fact]
    public void TheTypeButtonSaysComingSoonWhileMultiDeployIsClosed()
    {
        OpenDeploy();
        GameHost.Tap("/UIRoot/UICharacterListControl/typeChangeButton");
        Assert.Contains(Tip + "\"Coming soon.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSID_MATRIX_SWITCH_TYPE_REQ"));
    }

    /// <summary>Picking another type in the type list asks the server; its yes lays the formation out in it.</summary>
    [Fact]
    public void PickingAFormationTypeSwitchesToIt()
    {
        OpenDeploy();
        SwitchType(2);
        Assert.Equal(2, (int)MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).GetDeployType());
        Assert.Contains("\"iMatrixType\":2", GameServer.Server.RequestsOf("CSID_MATRIX_SWITCH_TYPE_REQ")[0].Json);
    }

    /// <summary>With no upgrade level above the slot's, its upgrade button shows [DeployUpgradeMaxLevel] and opens no panel.</summary>
    [Fact]
    public void UpgradingASlotAtItsTopLevelSaysSo()
    {
        OpenDeploy();
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[0]");
        string screen = GameHost.Screen();
        Assert.Contains(Tip + "\"This position is at its highest level.\"", screen);
        Assert.DoesNotContain("confirmButton", screen);
    }

    /// <summary>The list's close button goes back to the hall; the formation opens again with its heroes.</summary>
    [Fact]
    public void ClosingTheFormationGoesBackToTheHall()
    {
        OpenDeploy();
        GameHost.Tap("/UIRoot/UICharacterListControl/closeButton");
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        GameHost.Tap("/UIRoot/UIHallMainControl/deployButton");
        Assert.Contains(List + "#2/levelLbl \"Lv.5\"", GameHost.Screen());
        Assert.DoesNotContain(List + "#7", GameHost.Screen());
    }

    private const string List = "/UIRoot/UICharacterListControl/characterList/UICharacterListItem";
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";

    /// <summary>Opens the type list (multiple formations open) and picks the type with that id; the server agrees.</summary>
    private static void SwitchType(int id)
    {
        MonoSingleton<Boot>.GetInstance().hasOpenMultiDeploy = true;
        GameHost.Tap("/UIRoot/UICharacterListControl/typeChangeButton");
        GameServer.Server.SetReply("CSID_MATRIX_SWITCH_TYPE_REQ", "{\"stHead\":{\"dwCmd\":\"CSID_MATRIX_SWITCH_TYPE_RES\"},\"stBody\":{\"stCSMatrixSwitchTypeRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UIRoot/UICharacterListControl/typeList/UINewDeployTypeItem" + (id == 1 ? "" : "#" + id));
    }
}
