/*
 * Checks the role-selection flow that follows server entry: the role list, picking and logging in
 * a role, creating a new one, paging and the ways back. EnterServer starts the client, signs in,
 * registers the role-list reply given by the test and taps into the server. This leaves the client
 * on the role list, or on creation when the list is empty. Each test then taps screen paths and
 * checks the root state machine's top state, the screen text and the requests the fake server
 * recorded. Any later reply is set before the tap that needs it.
 */
using Assets.Scripts.Common;
using UnityEngine;
using Xunit;

public class ChooseRoleTests
{
    /// <summary>
    /// The role list is passed in whole, so tests can vary it by editing GameHost.OneRole or by
    /// writing their own JSON.
    /// </summary>
    private static void EnterServer(string roleList)
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", roleList);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
    }

    [Fact]
    public void TheChosenRoleLogsInAndReachesTheHall()
    {
        // Alice (id 42, level 12) fills the first slot; confirming sends her id in the login
        // request and reaches the hall.
        EnterServer(GameHost.OneRole);
        Assert.Equal("ChooseRoleState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem/unemptyGameObject/nameLabel \"Alice\"", screen);
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem/unemptyGameObject/lvLabel \"12\"", screen);

        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        Assert.Contains("\"ullHeroID\":42", GameServer.Server.RequestsOf("CSCMDC106")[0].Json);
        Assert.Equal("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void ANewRoleIsPickedNamedCreatedAndLoggedIn()
    {
        EnterServer(GameHost.OneRole);
        // With one role the second slot is empty, so tapping it opens creation; class button [1]
        // and next then lead to the look screen.
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#2");
        GameHost.Tap("/UIRoot/CreateRoleControl/m_CreateRolePanel/mRoleBtnList[1]");
        GameHost.Tap("/UIRoot/CreateRoleControl/nextStepButton");

        // Confirming without a name only raises the name box, and no create request is sent.
        GameHost.Tap("/UIRoot/RoleCustomControl/confirmButton");
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"Enter a name.\"", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Empty(GameServer.Server.RequestsOf("CMD_CREATETROLE_REQ"));

        // The second look item makes the create request's AvatarInfo start with 2. The created
        // role 43 is then logged in through CMD_ROLE_LOGIN_REQ and reaches the hall.
        GameHost.Tap("/UIRoot/RoleCustomControl/UIAvatarCustomPanel(Clone)/colorContent/normalList/UIChooseRoleCustomListBigItem#2");
        GameServer.Server.SetReply("CMD_CREATETROLE_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_CREATETROLE_RES\"},\"stBody\":{\"stCSCreatetRoleRes\":{\"iResult\":0,\"ullRoleID\":43,\"wLevel\":1,\"dwResJobID\":1002}}}");
        GameServer.Server.SetReply("CMD_ROLE_LOGIN_REQ", GameHost.LoginReply);
        Assert.True(UIScreenReader.Type("/UIRoot/RoleCustomControl/nameInput", "Bob"));
        GameHost.Tap("/UIRoot/RoleCustomControl/confirmButton");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        string create = GameServer.Server.RequestsOf("CMD_CREATETROLE_REQ")[0].Json;
        Assert.Contains("\"szRoleName\":\"Bob\"", create);
        Assert.Contains("\"AvatarInfo\":[2,", create);
        Assert.Contains("\"ullHeroID\":43", GameServer.Server.RequestsOf("CMD_ROLE_LOGIN_REQ")[0].Json);
        Assert.Equal("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void TheNewRolesPreviewTurnsAfterASecondWithoutTouch()
    {
        EnterServer(GameHost.OneRole);
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#2");
        GameHost.Tap("/UIRoot/CreateRoleControl/m_CreateRolePanel/mRoleBtnList[1]");
        // Class button [1] loads the Create_2001 preview; after two seconds of engine time with no
        // input, its y rotation has moved off zero.
        GameObject preview = ((CreateRoleScene)Object.FindObjectOfType(typeof(CreateRoleScene))).autoRotationGameObject;
        Assert.Equal("Create_2001(Clone)", preview.name);
        Engine.Run(2f);
        Assert.NotEqual(0f, preview.transform.eulerAngles.y);
    }

    [Fact]
    public void TheMageOpensOnlyOnceARoleReachesLevelTen()
    {
        // String.Replace lowers Alice to level 5 only if OneRole holds that exact text; otherwise
        // the level stays unchanged and the lock is not exercised.
        EnterServer(GameHost.OneRole.Replace("\"wLevel\":12", "\"wLevel\":5"));
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#2");
        // Class button [3] stays locked below level 10, so next shows the lock text and the look
        // screen never opens.
        GameHost.Tap("/UIRoot/CreateRoleControl/m_CreateRolePanel/mRoleBtnList[3]");
        GameHost.Tap("/UIRoot/CreateRoleControl/nextStepButton");
        string screen = GameHost.Screen();
        Assert.Contains("\"This class opens once one of your roles reaches level 10.\"", screen);
        Assert.DoesNotContain("/UIRoot/RoleCustomControl/", screen);
    }

    [Fact]
    public void BackFromTheRoleListGoesToTheServerList()
    {
        EnterServer(GameHost.OneRole);
        // The server button leaves role selection for LaunchState, with Server 1 shown as the last
        // login.
        GameHost.Tap("/UIRoot/ChooseRoleControl/SelectSvrBtn");
        Assert.Equal("LaunchState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
        Assert.Contains("/UIRoot/UISvrListControl/MyOwnSvrList/LastLoginItem/label \"Server 1\"", GameHost.Screen());
    }

    [Fact]
    public void ARoleListOfTwoShowsBothAndATakenNameIsRefused()
    {
        // Replace appends Bea by rewriting the closing of the role array. String.Replace rewrites
        // every occurrence, so OneRole must hold that text only once for the result to stay valid
        // JSON.
        EnterServer(GameHost.OneRole.Replace("}]}}}", "},{\"ullRoleID\":44,\"szRoleName\":\"Bea\",\"wLevel\":3,\"dwResJobID\":1002}]}}}"));
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem/unemptyGameObject/nameLabel \"Alice\"", screen);
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#2/unemptyGameObject/nameLabel \"Bea\"", screen);

        // With two roles the third slot is the first empty one; no class is picked before next.
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem#3");
        GameHost.Tap("/UIRoot/CreateRoleControl/nextStepButton");
        // This create reply carries a nonzero result and no role id, so the test expects the
        // taken-name text, no login and ChooseRoleState kept.
        GameServer.Server.SetReply("CMD_CREATETROLE_REQ", "{\"stHead\":{\"dwCmd\":\"CMD_CREATETROLE_RES\"},\"stBody\":{\"stCSCreatetRoleRes\":{\"iResult\":10701}}}");
        Assert.True(UIScreenReader.Type("/UIRoot/RoleCustomControl/nameInput", "Alice"));
        GameHost.Tap("/UIRoot/RoleCustomControl/confirmButton");
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        Assert.Contains("\"That name is already taken.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CMD_ROLE_LOGIN_REQ"));
        Assert.Equal("ChooseRoleState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    /// <summary>
    /// Alice (id 42, level 12, job 1001) and Bea (id 44, level 3, job 1002), written out in full
    /// for the tests below.
    /// </summary>
    private const string TwoRoles = "{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"astRoleList\":[" +
        "{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"wLevel\":12,\"dwResJobID\":1001},{\"ullRoleID\":44,\"szRoleName\":\"Bea\",\"wLevel\":3,\"dwResJobID\":1002}]}}}";

    /// <summary>
    /// With no suffix this is the first slot; #n is the nth slot on the current page.
    /// </summary>
    private const string Slot = "/UIRoot/ChooseRoleControl/chooseRolePanel/buttonList/UIChooseRoleListANormalItem";

    [Fact]
    public void TheSecondOfTwoRolesIsPickedAndLogsIn()
    {
        EnterServer(TwoRoles);
        // Picking the second slot shows Bea's name in the panel, and confirm logs in her id 44.
        GameHost.Tap(Slot + "#2");
        Assert.Contains("/UIRoot/ChooseRoleControl/nameLabel \"Bea\"", GameHost.Screen());
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        Assert.Contains("\"ullHeroID\":44", GameServer.Server.RequestsOf("CSCMDC106")[0].Json);
        Assert.Equal("HallState", MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    [Fact]
    public void BackFromTheLookAndTheClassGoesToTheRoleListAsItWas()
    {
        EnterServer(TwoRoles);
        // The third slot opens creation; next and then close return to creation, and back returns
        // to the list.
        GameHost.Tap(Slot + "#3");
        GameHost.Tap("/UIRoot/CreateRoleControl/nextStepButton");
        GameHost.Tap("/UIRoot/RoleCustomControl/closeButton");
        Assert.Contains("/UIRoot/CreateRoleControl/nextStepButton [tap]", GameHost.Screen());
        GameHost.Tap("/UIRoot/CreateRoleControl/backButton");

        string screen = GameHost.Screen();
        Assert.Contains(Slot + "#2/unemptyGameObject/nameLabel \"Bea\"", screen);
        // The empty slots show no role, though their pooled items showed Alice and Bea before.
        Assert.DoesNotContain(Slot + "#3/unemptyGameObject", screen);
        Assert.DoesNotContain(Slot + "#4/unemptyGameObject", screen);
        // No role was created during the round trip.
        Assert.Empty(GameServer.Server.RequestsOf("CMD_CREATETROLE_REQ"));
    }

    [Fact]
    public void WithNoRoleTheListOpensCreationAndConfirmSaysThereIsNone()
    {
        // An empty astRoleList opens creation at once; going back and confirming gives the
        // ChooseNoRole tip and sends no login request.
        EnterServer("{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"astRoleList\":[]}}}");
        Assert.Contains("/UIRoot/CreateRoleControl/nextStepButton [tap]", GameHost.Screen());
        GameHost.Tap("/UIRoot/CreateRoleControl/backButton");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        Assert.Contains("/UICommonManager/UIBubbleLoopTipsControl/tipsLabel \"" + Localization.instance.Get("ChooseNoRole") + "\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDC106"));
    }

    [Fact]
    public void TheConfirmButtonRestsForFiveSecondsAfterATap()
    {
        EnterServer(TwoRoles);
        // No CSCMDC106 reply is set here. The test checks only the confirm collider: it is off
        // right after the tap and back on after 5.1 seconds, just past five, with one login
        // request recorded.
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        BoxCollider button = GameObject.Find("ChooseRoleControl").GetComponent<UIChooseRoleControl>().confirmButton.GetComponent<BoxCollider>();
        Assert.False(button.enabled);
        Engine.Run(5.1f);
        Assert.True(button.enabled);
        Assert.Single(GameServer.Server.RequestsOf("CSCMDC106"));
    }

    [Fact]
    public void AFifthRoleIsOnTheSecondPage()
    {
        string roles = "";
        // Builds five roles where role i gets id 60 + i and level i, so Role5 has id 65; every
        // entry but the first is prefixed with a comma.
        for (int i = 1; i <= 5; i++)
        {
            roles += (i > 1 ? "," : "") + "{\"ullRoleID\":" + (60 + i) + ",\"szRoleName\":\"Role" + i + "\",\"wLevel\":" + i + ",\"dwResJobID\":1001}";
        }
        EnterServer("{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"astRoleList\":[" + roles + "]}}}");
        // Page one shows 1/2 without Role5 and Role4 in the fourth slot, so Role5 opens page two
        // in the first slot.
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/scrollPageLabel \"1/2\"", GameHost.Screen());
        Assert.DoesNotContain("\"Role5\"", GameHost.Screen());

        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/scrollNextButton");
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/ChooseRoleControl/chooseRolePanel/scrollPageLabel \"2/2\"", screen);
        Assert.Contains(Slot + "/unemptyGameObject/nameLabel \"Role5\"", screen);

        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/scrollPreButton");
        Assert.Contains(Slot + "#4/unemptyGameObject/nameLabel \"Role4\"", GameHost.Screen());

        // Role5, picked on page two, logs in with id 65 and becomes the leader, whose code is 65.
        GameHost.Tap("/UIRoot/ChooseRoleControl/chooseRolePanel/scrollNextButton");
        GameHost.Tap(Slot);
        GameServer.Server.SetReply("CSCMDC106", GameHost.LoginReply);
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        Assert.Contains("\"ullHeroID\":65", GameServer.Server.RequestsOf("CSCMDC106")[0].Json);
        Assert.Equal(65ul, MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code);
    }
}
