/*
 * Drives the role-select screen by showing one of four UI controls per view type: choose, create,
 * customise or server list. PostAwake finds the scene, registers three controls, passing the
 * online state as the lazy flag, and subscribes to the enter-game event. The server-list control
 * is registered on first access to its property. ChangeViewType hides the control of the current
 * view, records it as last, then shows the new one and points the scene's role group, finger input
 * and camera at it. Start opens Choose when online and the server list otherwise.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class ChooseRoleManager : UIManager<ChooseRoleManager>
{
    public enum ViewType
    {
        Choose = 0,
        Create,
        Custom,
        SvrList
    }

    [HideInInspector]
    public UIChooseRoleControl ChooseRoleControl;
    const string CHOOSEROLE_CONTROL = "ChooseRoleControl";

    [HideInInspector]
    public UICreateRoleControl CreateRoleControl;
    const string CREATEROLE_CONTROL = "CreateRoleControl";

    [HideInInspector]
    public UIRoleCustomControl RoleCustomControl;
    const string ROLECUSTOM_CONTROL = "RoleCustomControl";

    [HideInInspector]
    public ChooseRoleScene chooseRoleScene;

    /// <summary>
    /// Must match the visible control, because PreChangeViewType hides by this value.
    /// </summary>
    [HideInInspector]
    public ViewType currentViewType = ViewType.Choose;

    [HideInInspector]
    public ViewType lastViewType = ViewType.Choose;

    private UISvrListControl mSvrListControl;
    public UISvrListControl SvrListControl
    {
        get
        {
            // Any read of the property, including the null checks below, registers the control
            // from SvrListControlPath if it does not exist yet.
            if(mSvrListControl == null)
            {
                RegisterControl<UISvrListControl>(ref mSvrListControl, SvrListControlPath); 
            }
            return mSvrListControl;
        }
    }
    private string SvrListControlPath = "UIPrefabs/ChooseRole/UISvrListControl";

    protected override void PostAwake()
    {
        chooseRoleScene = GameObject.Find("ChooseRoleScene").GetComponent<ChooseRoleScene>();

        bool lazyLoad = Singleton<OnlineModule>.instance.IsOnline;
        RegisterControl<UICreateRoleControl>(CREATEROLE_CONTROL, ref CreateRoleControl, string.Empty, lazyLoad);
        RegisterControl<UIChooseRoleControl>(CHOOSEROLE_CONTROL, ref ChooseRoleControl, string.Empty, lazyLoad);
        RegisterControl<UIRoleCustomControl>(ROLECUSTOM_CONTROL, ref RoleCustomControl, string.Empty, lazyLoad);

        Singleton<OnlineModule>.instance.EnterGameEvent += EnterGameHandler;
    }

    void Start()
    {
        if (Singleton<OnlineModule>.instance.IsOnline)
        {
            ChangeViewType(ViewType.Choose);
        }
        else
        {
            PreInitializeViewType(ViewType.SvrList);
            ChangeViewType(ViewType.SvrList);
        }
    }

    public void ChangeViewType(ViewType viewType)
    {
        // The order matters: Pre must read the old view before the assignment, and Post must read
        // the new one.
        PreChangeViewType();
        currentViewType = viewType;
        PostChangeViewType();
    }

    void PreChangeViewType()
    {
        lastViewType = currentViewType;
        switch(currentViewType)
        {
            case ViewType.Choose:
                SwitchControl(ChooseRoleControl, false);
                break;
            case ViewType.Create:
                SwitchControl(CreateRoleControl, false);
                break;
            case ViewType.Custom:
                SwitchControl(RoleCustomControl, false);
                break;
            case ViewType.SvrList:
                SwitchControl(SvrListControl, false);
                break;
        }
    }

    void PostChangeViewType()
    {
        // Finger input is on by default; only the server-list view turns it off and resets the
        // camera.
        chooseRoleScene.EnableFinger = true;
        switch (currentViewType)
        {
            case ViewType.Choose:
                chooseRoleScene.roleGroupControl = ChooseRoleControl;
                SwitchControl(ChooseRoleControl, true);
                chooseRoleScene.roleGroupControl = ChooseRoleControl;
                break;
            case ViewType.Create:
                chooseRoleScene.roleGroupControl = CreateRoleControl;
                SwitchControl(CreateRoleControl, true);
                chooseRoleScene.roleGroupControl = CreateRoleControl;
                break;
            case ViewType.Custom:
                // Custom leaves roleGroupControl unchanged, so the scene keeps the role group of
                // the previous view.
                SwitchControl(RoleCustomControl, true);
                break;
            case ViewType.SvrList:
                SwitchControl(SvrListControl, true);
                chooseRoleScene.EnableFinger = false;
                chooseRoleScene.ResetCameraTransform();
                break;
        }
    }

    /// <summary>
    /// Prepares a control without showing it; Start uses this for the server list before switching
    /// to it.
    /// </summary>
    public void PreInitializeViewType(ViewType viewType)
    {
        switch (viewType)
        {
            case ViewType.Choose:
                ChooseRoleControl.PreInitialize();
                break;
            case ViewType.Create:
                CreateRoleControl.PreInitialize();
                break;
            case ViewType.Custom:
                RoleCustomControl.PreInitialize();
                break;
            case ViewType.SvrList:
                SvrListControl.PreInitialize();
                break;
        }
    }

    protected override void PreDestroySelf()
    {
        // Unsubscribing stops the handler from running after this manager is destroyed.
        Singleton<OnlineModule>.instance.EnterGameEvent -= EnterGameHandler;

        Destroy(chooseRoleScene.gameObject);

        MonoSingleton<UIResourcesPool>.instance.UnloadAvatorIconTexture();
    }

    void EnterGameHandler(bool result)
    {
        // Acts only on a successful enter while the root state machine's top state is
        // "ChooseRoleState".
        if (result && MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "ChooseRoleState")
        {
            // Reading the backing field disables an existing server list without creating one.
            if (mSvrListControl != null)
            {
                mSvrListControl.controlEnabled = false;
            }

            if (ChooseRoleControl != null)
                ChooseRoleControl.PreInitialize();
            if (CreateRoleControl != null)
                CreateRoleControl.PreInitialize();
            if (RoleCustomControl != null)
                RoleCustomControl.PreInitialize();
            if (SvrListControl != null)
                SvrListControl.PreInitialize();

            // Controls are pre-initialised before the switch so the choose view opens from reset
            // state, and its Refresh runs after it is shown.
            ChangeViewType(ViewType.Choose);

            if (ChooseRoleControl != null)
                ChooseRoleControl.Refresh();
        }
    }
}
