/*
 * Shows the server login screen with the default server entry, a hidden logout button and an
 * enter-game button. Each initialisation reloads the default Tdir URL and refreshes the item with
 * it. Tapping that item switches the launch manager to the server list, and entering the game uses
 * the stored URL once the update has succeeded.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UILoginSvrControl : UIBaseControl 
{
    public ResizePanel socialGO;
    public UILabel socialNameLbl;

    public UIEventListener logoutBtn;
    public UISvrListItem defaultSvrItem;

    public UIEventListener enterGameBtn;

    private TdirManager.TdirUrl mDefaultSvr;

    protected override void OnPreInitialize()
    {
        logoutBtn.onClick = OnLogoutHandler;
        // Logout is wired up here but stays hidden until something else activates it.
        logoutBtn.gameObject.SetActive(false);
        enterGameBtn.onClick = OnEnterGameHandler;
        UIEventListener.Get(defaultSvrItem.gameObject).onClick = OnSvrListHandler;
    }

    void PlayCGMovie()
    {
        if (PlayerPrefs.GetInt("FinishNewbieDungeon", 0) == 1 && !TdirManager.IsIOSCheckVersion && MonoSingleton<Boot>.GetInstance().CheckLowestIOSPlayCG())
        {
        }
    }

    protected override void OnIntializeRepeat()
    {
        socialGO.gameObject.SetActive(false);
        // Refreshed on every initialisation, so returning from the server list shows the current
        // default.
        mDefaultSvr = TdirManager.GetInstance().GetDefaultTdirUrl();
        defaultSvrItem.Refresh(mDefaultSvr, false);
    }
    protected override void OnControlEnable()
    {
    }
    protected override void OnControlDisable()
    {
    }
    protected override void OnDispose()
    {
    }

    void OnLogoutHandler(GameObject go)
    {
        Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().LogoutAccount(false, true);
    }

    void OnEnterGameHandler(GameObject go)
    {
        // After a failed update the player chooses in a message box: one callback finishes the
        // update and restores the normal time scale, and the other quits.
        if (MonoSingleton<Boot>.GetInstance().IsUpdateSuccess == true)
        {
            Assets.Scripts.Common.Singleton<TdirManager>.GetInstance().EnterGame(mDefaultSvr);
        }
        else
        {
            // The localized text takes a code argument, which is filled with "0" here.
            string message = string.Format(Localization.instance.Get("UpdateErrorForceIntoGame"), "0");
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(message,
                (UIMessageBox mb) =>
                {
                    MonoSingleton<UpdateStrtegy>.GetInstance().onFinishUpdate();
                    Time.timeScale = 1;
                },
                (UIMessageBox mb) => { MonoSingleton<UpdateStrtegy>.GetInstance().QuitGame(); });
        }
    }

    void OnSvrListHandler(GameObject go)
    {
        MonoSingleton<UILaunchManager>.GetInstance().ChangeViewType(UILaunchManager.ViewType.SvrList);
    }

    void OnRequestRelation()
    {
    }
}
