/*
 * Drives the launch scene's screens as a small view-state machine fed by OnlineModule events.
 * PostAwake starts in Login and subscribes to the authorisation, guest-rename, Tdir resync and
 * grey update begin/complete events, and each handler maps its event onto ChangeViewType.
 * ChangeViewType hides the current view's control and records that view as the last one. It then
 * loads the new view's control from its prefab path on first use and shows it. Login and
 * GreyCheckUpdate show no control of their own, and DestroySelf unregisters controls and removes
 * every subscription made in PostAwake.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UILaunchManager : UIManager<UILaunchManager>
{
    private UISvrListControl mSvrListControl;
    private UILoginSvrControl mLoginSvrControl;
    private UIGuestRenameControl mGuestRenameControl;
    private UIBattleSimulator mBattleSimulatorControl;

    public enum ViewType
    {
        Login,
        LoginSvr,
        SvrList,
        GuestRename,

        GreyCheckUpdate,
    }
    /// <summary>
    /// lastViewType holds the view from before the latest change, which is used to return after a
    /// grey update.
    /// </summary>
    ViewType currentViewType;
    ViewType lastViewType;

    /// <summary>
    /// Resource paths that each control is registered from the first time its view is shown.
    /// </summary>
    private string SvrListControlPath = "UIPrefabs/ChooseRole/UISvrListControl";
    private string LoginSvrControlPath = "UIPrefabs/LaunchScene/UILoginSvrControl";
    private string GuestRenameControlPath = "UIPrefabs/LaunchScene/UIGuestRenameControl";
    private string BattleSimulatorControlPath = "UIPrefabs/LaunchScene/BattleSimulatorPanel";

    protected override void PostAwake()
    {
        currentViewType = ViewType.Login;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().AuthorEvent += OnAuthorHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GuestRenameEvent += OnGuestRenameHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().TdirReSyncEvent += OnTdirSyncHandler;

        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GreyUpdateBeginEvent += OnGreyUpdateBeginHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GreyUpdateCompleteEvent += OnGreyUpdateCompleteHandler;
    }

    private void OnAuthorHandler(bool result)
    {
        // Success moves to the server login view; failure falls back to Login, which hides
        // whichever control was showing.
        if (result)
        {
            this.ChangeViewType(ViewType.LoginSvr);
        }
        else
        {
            ChangeViewType(ViewType.Login);
        }
    }

    private void OnGuestRenameHandler(bool result)
    {
        // The result flag is not checked, so any rename event opens the rename view.
        this.ChangeViewType(UILaunchManager.ViewType.GuestRename);
    }
    private void OnTdirSyncHandler(bool result)
    {
        // Only a successful resync opens the server list; a failed one leaves the view unchanged.
        if (result)
            this.ChangeViewType(UILaunchManager.ViewType.SvrList);
    }

    private void OnGreyUpdateBeginHandler()
    {
        this.ChangeViewType(UILaunchManager.ViewType.GreyCheckUpdate);
    }
    private void OnGreyUpdateCompleteHandler()
    {
        // Returns to the view held before the grey update began, but only if nothing else changed
        // the view in the meantime.
        if (currentViewType == ViewType.GreyCheckUpdate)
            this.ChangeViewType(lastViewType);
        
    }
    public override void DestroySelf()
    {
        base.DestroySelf();

        base.UnRegisterControl(mSvrListControl);
        base.UnRegisterControl(mLoginSvrControl);
        base.UnRegisterControl(mGuestRenameControl);
        // Removing the handlers stops the singleton OnlineModule from calling back into this
        // destroyed manager.
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().AuthorEvent -= this.OnAuthorHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GuestRenameEvent -= this.OnGuestRenameHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().TdirReSyncEvent -= this.OnTdirSyncHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GreyUpdateBeginEvent -= this.OnGreyUpdateBeginHandler;
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().GreyUpdateCompleteEvent -= this.OnGreyUpdateCompleteHandler;
    }

    public void ChangeViewType(ViewType viewType)
    {
        // The order matters: PreChangeViewType reads currentViewType before it is overwritten, and
        // PostChangeViewType reads the new value.
        PreChangeViewType();
        currentViewType = viewType;
        PostChangeViewType();
    }

    private void PreChangeViewType()
    {
        // Recorded before the switch, so once GreyCheckUpdate begins, lastViewType names the view
        // to restore.
        lastViewType = currentViewType;
        switch (currentViewType)
        {
            case ViewType.Login: break;
            case ViewType.LoginSvr: base.SwitchControl(mLoginSvrControl,false); break;
            case ViewType.SvrList: base.SwitchControl(mSvrListControl,false); break;
            case ViewType.GuestRename: base.SwitchControl(mGuestRenameControl,false); break;
            case ViewType.GreyCheckUpdate: break;
        }
    }

    private void PostChangeViewType()
    {
        switch (currentViewType)
        {
            case ViewType.Login: break;
            case ViewType.LoginSvr:
                // Controls are created lazily; the ref fills the field, so later visits reuse the
                // same instance.
                if (mLoginSvrControl == null) { base.RegisterControl(ref mLoginSvrControl, this.LoginSvrControlPath); }
                base.SwitchControl(mLoginSvrControl, true);
                break;
            case ViewType.SvrList:
                if (mSvrListControl == null) { base.RegisterControl(ref mSvrListControl, this.SvrListControlPath); }
                base.SwitchControl(mSvrListControl, true);
                break;
            case ViewType.GuestRename:
                if (mGuestRenameControl == null) { base.RegisterControl(ref mGuestRenameControl, this.GuestRenameControlPath); }
                base.SwitchControl(mGuestRenameControl, true);
                break;
            case ViewType.GreyCheckUpdate:break;
        }
    }
}
