using System.Collections;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// The account's way into the game: signing in to the platform, the server directory, and the
/// session with the chosen game server. The screens follow it through its events.
/// </summary>
public class OnlineModule : Singleton<OnlineModule>
{
    public delegate void OnlineModuleDelegate(bool result);

    public delegate void OnlineModuleVoidDelegate();

    /// <summary>The game server answered the login: the account's roles are known.</summary>
    public event OnlineModuleDelegate EnterGameEvent;

    /// <summary>The platform sign-in finished, with its result.</summary>
    public event OnlineModuleDelegate AuthorEvent;

    /// <summary>The guest account must choose a name before it can go on.</summary>
    public event OnlineModuleDelegate GuestRenameEvent;

    /// <summary>The server directory was read again.</summary>
    public event OnlineModuleDelegate TdirReSyncEvent;

    public event OnlineModuleVoidDelegate GreyUpdateBeginEvent;

    public event OnlineModuleVoidDelegate GreyUpdateCompleteEvent;

    private bool mIsOnline;

    public bool IsOfflineMode { get; set; }

    public bool IsOnline
    {
        get { return mIsOnline; }
    }

    public bool ForceHideLoginBtn { get; set; }

    /// <summary>The server's answer to the role login (null before).</summary>
    public CSPlayerRoleLoginRes LoginRes { get; private set; }

    /// <summary>The roles the game server listed for the account on its last login.</summary>
    public ListView<CSRoleBrief> RoleList = new ListView<CSRoleBrief>();

    /// <summary>
    /// Signs in to the platform (as the given account, or the device's guest account) and reads
    /// the server directory for it.
    /// </summary>
    public void Login(string uin, string pwd)
    {
        string openId = WgPlatform.WGLogin(uin, pwd);
        bool result = openId != null && Singleton<TdirManager>.GetInstance().Sync(openId);
        if (result)
        {
            PlayerPrefs.SetInt("MSDK_AUTH", 1);
        }
        if (AuthorEvent != null)
        {
            AuthorEvent(result);
        }
    }

    /// <summary>
    /// Signs the account out of the platform. clearAuth forgets the sign-in so the next start does
    /// not log in by itself; relogin signs in again at once.
    /// </summary>
    public void LogoutAccount(bool relogin, bool clearAuth)
    {
        WgPlatform.WGLogout();
        mIsOnline = false;
        if (clearAuth)
        {
            PlayerPrefs.SetInt("MSDK_AUTH", 0);
        }
        if (AuthorEvent != null)
        {
            AuthorEvent(false);
        }
        if (relogin)
        {
            Login(null, null);
        }
    }

    /// <summary>
    /// Leaves the game server and goes back to the launch screen.
    /// </summary>
    public void CancelLogin()
    {
        mIsOnline = false;
        RoleList.Clear();
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("LaunchState");
    }

    /// <summary>
    /// Leaves the game server for the launch screen; with showSvrList the launch screen opens at
    /// the server list.
    /// </summary>
    public void CancelLogin(bool showSvrList)
    {
        CancelLogin();
        if (showSvrList)
        {
            Boot.StartGlobalCoroutine(ShowSvrListOnLaunch());
        }
    }

    // The launch scene loads at the end of the frame; its UI hears the event once it is up.
    private IEnumerator ShowSvrListOnLaunch()
    {
        while (!MonoSingleton<UILaunchManager>.HasInstance())
        {
            yield return null;
        }
        if (TdirReSyncEvent != null)
        {
            TdirReSyncEvent(true);
        }
    }

    public void SetLoginRes(CSPlayerRoleLoginRes res)
    {
        LoginRes = res;
        DailySignInMgr.ForgetAll();
        MonoSingleton<VipMgr>.GetInstance().OnLoginFinish(res);
        MonoSingleton<LeaderCharacterManager>.GetInstance().OnLoginFinish(res);
    }

    /// <summary>Tells the server where this client reaches it: the address of the current session.</summary>
    public void ConstuctBattleInfo(ref CSBattleSvrInfo info)
    {
        info.szIP = StringHelper.StringToUTF8Bytes(SSNetwork.ConnectedIP);
        info.szPort = StringHelper.StringToUTF8Bytes(SSNetwork.ConnectedPort);
    }

    /// <summary>
    /// Makes the role's teammates from the login reply: every attribute entry after the leader's
    /// (the first) is a teammate.
    /// </summary>
    public void InitTeammateInfo()
    {
        ListView<Character> characters = MonoSingleton<CharacterManager>.GetInstance().GetAllCharacter();
        characters.Clear();
        if (LoginRes == null)
        {
            return;
        }
        RoleAttrInfo[] infos = LoginRes.stRoleInfo.astInfo;
        for (int i = 1; i < infos.Length; i++)
        {
            if (infos[i] == null || infos[i].dwResID == 0)
            {
                continue;
            }
            Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(infos[i].dwResID, infos[i].dwLevel);
            character.code = infos[i].ullRoleID;
            characters.Add(character);
        }
    }

    /// <summary>
    /// Asks the game server for the account's roles; the answer leads to the choose-role screen.
    /// </summary>
    public void RequestPlayerList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDC104);
        msg.stBody.stCSPlayerRoleListReq.szOpenID = StringHelper.StringToUTF8Bytes(WgPlatform.OpenId);
        // The launch screen lifts the lock when EnterGameEvent tells it the answer.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnPlayerListRes);
    }

    private void OnPlayerListRes(CSMsgResult result, CSPKG msg)
    {
        bool success = result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDC105;
        if (success && msg.stBody.stCSPlayerRoleListRes.bGuestNeedRename != 0)
        {
            // A guest account has to be named first; the rename screen asks again when done.
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
            if (GuestRenameEvent != null)
            {
                GuestRenameEvent(true);
            }
            return;
        }
        success = success && msg.stBody.stCSPlayerRoleListRes.iResult == 0;
        if (success)
        {
            RoleList.Clear();
            RoleList.AddRange(msg.stBody.stCSPlayerRoleListRes.astRoleList);
            mIsOnline = true;
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() != "ChooseRoleState")
            {
                MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("ChooseRoleState");
            }
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EnterGameFail"));
        }
        if (EnterGameEvent != null)
        {
            EnterGameEvent(success);
        }
    }
}
