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
        OpenDeploy(0, null);
    }

    /// <summary>As OpenDeploy, Alice having that gold, 300 diamonds and the bag the server gives (null: none).</summary>
    private static void OpenDeploy(int gold, string bag)
    {
        GameHost.Start(GameHost.OneServer);
        if (bag != null)
        {
            GameServer.Server.SetReply("CSCMD_BACKPACK_SYNC_REQ", bag);
        }
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", LoginWithHeroes.Replace("\"dwLevel\":12}", "\"dwLevel\":12,\"dwMoney\":" + gold + ",\"dwDiamond\":300}"));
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

    /// <summary>With several formations turned off (Boot.hasOpenMultiDeploy), the type button only says it is coming soon.</summary>
    [Fact]
    public void TheTypeButtonSaysComingSoonWhileMultiDeployIsClosed()
    {
        OpenDeploy();
        MonoSingleton<Boot>.GetInstance().hasOpenMultiDeploy = false;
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

    /// <summary>Once the slot has its last upgrade level, the panel closes and its upgrade button shows [DeployUpgradeMaxLevel] and opens no panel.</summary>
    [Fact]
    public void UpgradingASlotAtItsTopLevelSaysSo()
    {
        OpenDeploy(5000, Scrolls);
        Upgrade(0, 1);
        Assert.DoesNotContain(Panel, GameHost.Screen());
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[0]");
        string screen = GameHost.Screen();
        Assert.Contains(Tip + "\"This position is at its highest level.\"", screen);
        Assert.DoesNotContain("confirmButton", screen);
        Assert.Single(GameServer.Server.RequestsOf("CSID_MATRIX_UPGRADE_POS_REQ"));
    }

    /// <summary>The upgrade panel shows the slot, its levels, the chance and the scrolls; its confirm asks the server, and the yes raises the slot, spends the scrolls and tells the bonus.</summary>
    [Fact]
    public void ConfirmingTheUpgradePanelRaisesTheSlot()
    {
        OpenDeploy(5000, Scrolls);
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[2]");
        string screen = GameHost.Screen();
        Assert.Contains(Panel + "positionLabel \"Position 3\"", screen);
        Assert.Contains(Panel + "nextLevel \"Lv.1\"", screen);
        Assert.Contains(Panel + "probabilityLabel \"Success chance 80%\"", screen);
        Assert.Contains(Panel + "itemList/item0/numLabel \"x2\"", screen);
        Assert.Contains(Panel + "currencyLabel \"500\"", screen);
        Upgrade(2, 1);
        Assert.Contains("\"bPos\":2", GameServer.Server.RequestsOf("CSID_MATRIX_UPGRADE_POS_REQ")[0].Json);
        Assert.Equal(1u, MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).GetPosLevel(2));
        Assert.Equal(3u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8001));
        UnityEngine.Engine.Run(0.1f);
        screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIDeployControl/labels[2] \"Max HP: 200\"", screen);
        Assert.Contains("/successState/title \"Line: upgrade succeeded\"", screen);
        Assert.Contains("/contentLabel \"Position 3 reached level 1: Max HP 200\"", screen);
    }

    /// <summary>With the charm ticked, the upgrade takes the charm in place of the scrolls.</summary>
    [Fact]
    public void TheTickedCharmIsSpentInPlaceOfTheScrolls()
    {
        OpenDeploy(5000, "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0,\"astItemList\":[{\"dwId\":8002,\"dwNum\":1}]}}}");
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[0]");
        GameHost.Tap(Panel + "toggle");
        Upgrade(0, 1);
        Assert.Contains("\"bUseSpecialItem\":1", GameServer.Server.RequestsOf("CSID_MATRIX_UPGRADE_POS_REQ")[0].Json);
        Assert.Equal(0u, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(8002));
        Assert.Equal(1u, MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).GetPosLevel(0));
    }

    /// <summary>Without the scrolls the level needs, confirming says so and sends nothing.</summary>
    [Fact]
    public void UpgradingWithoutScrollsSaysTheyAreShort()
    {
        OpenDeploy(5000, null);
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[0]");
        GameHost.Tap(Panel + "confirmButton");
        Assert.Contains(Tip + "\"Not enough materials.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSID_MATRIX_UPGRADE_POS_REQ"));
    }

    /// <summary>A type bought with gold shows its price; the unlock button's box, confirmed, asks the server to unlock it, and the yes switches the formation to it.</summary>
    [Fact]
    public void UnlockingAFormationTypeWithGoldSwitchesToIt()
    {
        OpenDeploy(5000, null);
        PickType(3);
        Assert.Contains("/UIRoot/UICharacterListControl/lockContent/lockLabel \"Unlock for 1000 gold.\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UICharacterListControl/lockContent/unlockButton");
        Assert.Contains(Box + "content \"Spend 1000 gold to unlock Circle?\"", GameHost.Screen());
        GameServer.Server.SetReply("CSID_MATRIX_SWITCH_TYPE_REQ", SwitchYes);
        GameServer.Server.SetReply("CSID_MATRIX_UNLOCK_REQ", "{\"stHead\":{\"dwCmd\":\"CSID_MATRIX_UNLOCK_RES\"},\"stBody\":{\"stCSMatrixUnlockRes\":{\"iResult\":0,\"iMatrixType\":3}}}");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"iMatrixType\":3", GameServer.Server.RequestsOf("CSID_MATRIX_UNLOCK_REQ")[0].Json);
        Assert.True(MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(3).isUnlock);
        Assert.Equal(3u, MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).GetDeployType());
        Assert.Contains("\"iMatrixType\":3", GameServer.Server.RequestsOf("CSID_MATRIX_SWITCH_TYPE_REQ")[0].Json);
        Assert.DoesNotContain("/UIRoot/UICharacterListControl/lockContent/lockLabel", GameHost.Screen());
    }

    /// <summary>Short of the gold, the unlock box's confirm says so ([MoneyShortage]) and sends nothing.</summary>
    [Fact]
    public void UnlockingWithoutTheGoldSendsNothing()
    {
        OpenDeploy(500, null);
        PickType(3);
        GameHost.Tap("/UIRoot/UICharacterListControl/lockContent/unlockButton");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Tip + "\"Not enough gold.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSID_MATRIX_UNLOCK_REQ"));
        Assert.False(MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(3).isUnlock);
    }

    /// <summary>A type bought with diamonds shows its price in diamonds; when the server refuses the unlock ([DungeonDeny]) the type stays locked.</summary>
    [Fact]
    public void AnUnlockTheServerRefusesLeavesTheTypeLocked()
    {
        OpenDeploy(0, null);
        PickType(4);
        Assert.Contains("/UIRoot/UICharacterListControl/lockContent/lockLabel \"Unlock for 200 diamonds.\"", GameHost.Screen());
        GameHost.Tap("/UIRoot/UICharacterListControl/lockContent/unlockButton");
        Assert.Contains(Box + "content \"Spend 200 diamonds to unlock Arrow?\"", GameHost.Screen());
        GameServer.Server.SetReply("CSID_MATRIX_UNLOCK_REQ", "{\"stHead\":{\"dwCmd\":\"CSID_MATRIX_UNLOCK_RES\"},\"stBody\":{\"stCSMatrixUnlockRes\":{\"iResult\":10900,\"iMatrixType\":4}}}");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("\"iMatrixType\":4", GameServer.Server.RequestsOf("CSID_MATRIX_UNLOCK_REQ")[0].Json);
        Assert.Contains(Tip + "\"The request failed. Try again later.\"", GameHost.Screen());
        Assert.False(MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(4).isUnlock);
        Assert.Empty(GameServer.Server.RequestsOf("CSID_MATRIX_SWITCH_TYPE_REQ"));
    }

    /// <summary>Closing on a locked type switches back to the type the screen opened with ([DeploySaveError1]); the yes closes the screen.</summary>
    [Fact]
    public void ClosingOnALockedTypeSwitchesBack()
    {
        OpenDeploy();
        PickType(3);
        GameServer.Server.SetReply("CSID_MATRIX_SWITCH_TYPE_REQ", SwitchYes);
        GameHost.Tap("/UIRoot/UICharacterListControl/closeButton");
        Assert.Contains("\"iMatrixType\":1", GameServer.Server.RequestsOf("CSID_MATRIX_SWITCH_TYPE_REQ")[0].Json);
        Assert.Contains(Tip + "\"This formation is locked; switching back to the formation you had.\"", GameHost.Screen());
        Assert.Equal(1u, MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).GetDeployType());
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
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
    private const string Panel = "/UIRoot/UIDeployControl/upgradePanel/";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";
    private const string SwitchYes = "{\"stHead\":{\"dwCmd\":\"CSID_MATRIX_SWITCH_TYPE_RES\"},\"stBody\":{\"stCSMatrixSwitchTypeRes\":{\"iResult\":0}}}";

    /// <summary>5 formation scrolls (an upgrade takes 2).</summary>
    private const string Scrolls = "{\"stHead\":{\"dwCmd\":\"CSCMD_BACKPACK_SYNC_RES\"},\"stBody\":{\"stCSBackpackSyncRes\":{\"iResult\":0," +
        "\"astItemList\":[{\"dwId\":8001,\"dwNum\":5}]}}}";

    /// <summary>Opens the slot's upgrade panel and confirms it; the server raises the slot to that level.</summary>
    private static void Upgrade(int pos, int level)
    {
        GameHost.Tap("/UIRoot/UIDeployControl/upgradeButton[" + pos + "]");
        GameServer.Server.SetReply("CSID_MATRIX_UPGRADE_POS_REQ", "{\"stHead\":{\"dwCmd\":\"CSID_MATRIX_UPGRADE_POS_RES\"},\"stBody\":{\"stCSMatrixUpgradePosRes\":{\"iResult\":0,\"bPos\":" + pos + ",\"bState\":1,\"dwPosLevel\":" + level + "}}}");
        GameHost.Tap(Panel + "confirmButton");
    }

    /// <summary>Opens the type list and picks the type with that id (locked: nothing is asked).</summary>
    private static void PickType(int id)
    {
        GameHost.Tap("/UIRoot/UICharacterListControl/typeChangeButton");
        GameHost.Tap("/UIRoot/UICharacterListControl/typeList/UINewDeployTypeItem" + (id == 1 ? "" : "#" + id));
    }
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";

    /// <summary>Opens the type list and picks the type with that id; the server agrees.</summary>
    private static void SwitchType(int id)
    {
        GameHost.Tap("/UIRoot/UICharacterListControl/typeChangeButton");
        GameServer.Server.SetReply("CSID_MATRIX_SWITCH_TYPE_REQ", SwitchYes);
        GameHost.Tap("/UIRoot/UICharacterListControl/typeList/UINewDeployTypeItem" + (id == 1 ? "" : "#" + id));
    }
}
