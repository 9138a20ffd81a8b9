/*
 * Runs the server selection screen. A group tab bar holds two fixed tabs, my servers and
 * recommended servers, followed by one pooled tab per server group from TdirManager. Changing the
 * tab shows either MyOwnSvrList or SvrList and refreshes it with a group index derived from the
 * tab index. Entering the game reads the selection from whichever list is active, and going back
 * disables both buttons until the control is enabled again. OnInitialize must run first, since it
 * registers the prefab, subscribes to the tab bar and initializes both lists.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISvrListControl : UIBaseControl
{
    public UITabBarItem MySvrBtn;
    public UITabBarItem RecommondSvrBtn;

    public UIGridExtended SvrGroupList;
    public UIScrollView SvrGroupScrollView;

    public UIEventListener EnterGameBtn;
    public UIEventListener BackBtn;

    public UISvrList SvrList;
    public UISvrList MyOwnSvrList;

    private string mSvrGroupItemPrefabPath = "UIPrefabs/ChooseRole/SvrGroupTabBarItem";
    /// <summary>
    /// Pool id returned by AddPrefab in OnInitialize, used to spawn group tabs.
    /// </summary>
    private int mSvrGroupItemPrefabID = 0;  // 服务器组列表项预设件访问ID

    private UITabBar mSvrGroupTabBar;       // 区服分组选项卡

    /// <summary>
    /// Number of fixed tabs ahead of the group tabs; a group tab's list index is its tab index
    /// minus this, e.g. tab 4 is group 2.
    /// </summary>
    private static readonly int StaticTabbarCnt = 2;

    protected override void OnInitialize()
    {
        // Nothing is wired when a required reference is missing; CheckReferenceValid logs the
        // error.
        if (!CheckReferenceValid())
        {
            return;
        }

        mSvrGroupItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mSvrGroupItemPrefabPath);
        mSvrGroupTabBar = SvrGroupList.GetComponent(typeof(UITabBar)) as UITabBar;
        if (mSvrGroupTabBar != null)
        {
            mSvrGroupTabBar.StateChangeEvent += ChooseSvrChangeHandler;
        }

        EnterGameBtn.onClick = ClickEnterGameHandler;
        BackBtn.onClick = BackClickHandler;

        SvrList.Initialize();
        MyOwnSvrList.Initialize();
    }

    protected override void OnControlEnable()
    {
        // Re-enables the button colliders that BackClickHandler turned off.
        SetBtnState(true);
    }
       
    protected override void OnIntializeRepeat()
    {
        SvrListChangeHandler();

		SvrGroupList.Reposition();
		SvrGroupScrollView.ResetPosition(false);
    }

    private void SvrListChangeHandler()
    {
        mSvrGroupTabBar = SvrGroupList.GetComponent(typeof(UITabBar)) as UITabBar;
        if (mSvrGroupTabBar == null)
        {
            return;
        }
        mSvrGroupTabBar.list.Clear();

        // Fixed tabs are added before group tabs so that group i sits at tab index i plus
        // StaticTabbarCnt.
        mSvrGroupTabBar.AddItem(MySvrBtn);
        mSvrGroupTabBar.AddItem(RecommondSvrBtn);
        
        ListView<TdirManager.TdirSvrGroup> _svrUrlList = Singleton<TdirManager>.GetInstance().SvrUrlList;
        if (_svrUrlList == null)
        {
            // Without a group list only the two fixed tabs remain and no tab is selected here.
            return;
        }

        int SvrGroupItemCount = SvrGroupList.transform.childCount;
        // Each pass frees the current first child until the child count matches the group count.
        for (int i = _svrUrlList.Count; i < SvrGroupItemCount; i++) // 翻页移去多余列表项
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(SvrGroupList.transform.GetChild(0).gameObject);
        }

        SvrGroupItemCount = SvrGroupList.transform.childCount;
        for (int i = SvrGroupItemCount; i < _svrUrlList.Count; i++) // 翻页添加新列表项。理论上游戏之后不会有翻页
        {
            MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mSvrGroupItemPrefabID, SvrGroupList.transform);
        }

        SvrGroupItemCount = SvrGroupList.transform.childCount;
        for (int i = 0; i < SvrGroupItemCount; ++i)
        {
            Transform SvrGroupTransform = SvrGroupList.transform.GetChild(i);
            if (SvrGroupTransform == null)
            {
                // A child without a transform or tab item ends the loop, so later groups get no
                // tab.
                break;
            }

            UITabBarItem _Item = SvrGroupTransform.GetComponent(typeof(UITabBarItem)) as UITabBarItem;
            if (_Item == null)
            {
                break;
            }

			var _dragScroll = SvrGroupTransform.GetComponent(typeof(UIDragScrollView)) as UIDragScrollView;
			if (null != _dragScroll)
			{
				_dragScroll.scrollView = SvrGroupScrollView;
			}        
			_Item.SetText(_svrUrlList[i].name);

            mSvrGroupTabBar.AddItem(_Item);
        }

        // Defaults to my servers when the last login url is valid, otherwise to recommended
        // servers.
        mSvrGroupTabBar.currentIndex = Singleton<TdirManager>.GetInstance().CheckTdirUrlValid(Singleton<TdirManager>.GetInstance().LastLoginUrl) ? 0 : 1;
    }

    private void Start()
    {
        if (!CheckReferenceValid())
        {
            return;
        }
    }

    private void ChooseSvrChangeHandler()
    {
        // RefreshSvrList does not read the group index in the owned branch; for other tabs the
        // recommended tab maps to -1 and group tabs to their tab index minus StaticTabbarCnt.
        bool isOwn = (mSvrGroupTabBar.currentItem == MySvrBtn);
        if (isOwn)
        {
            MyOwnSvrList.gameObject.SetActive(true);
            this.SvrList.gameObject.SetActive(false);
            MyOwnSvrList.RefreshSvrList(isOwn, (mSvrGroupTabBar.currentItem == RecommondSvrBtn) ? -1 : mSvrGroupTabBar.currentIndex - StaticTabbarCnt);
        }
        else
        {
            MyOwnSvrList.gameObject.SetActive(false);
            this.SvrList.gameObject.SetActive(true);
            this.SvrList.RefreshSvrList(isOwn, (mSvrGroupTabBar.currentItem == RecommondSvrBtn) ? -1 : mSvrGroupTabBar.currentIndex - StaticTabbarCnt);
        }
    }

    private void ClickEnterGameHandler(GameObject go)
    {
        // After a failed update the player gets a message box instead of entering the game.
        if (MonoSingleton<Boot>.GetInstance().IsUpdateSuccess == true)
        {
            TdirManager.TdirUrl tdirUrl = new TdirManager.TdirUrl();
            // MyOwnSvrList is asked first when active; the game is entered only when a selection
            // maps to a url.
            if ((MyOwnSvrList.gameObject.activeSelf && MyOwnSvrList.GetCurrentChooseItem(ref tdirUrl)) || (SvrList.gameObject.activeSelf && SvrList.GetCurrentChooseItem(ref tdirUrl)))
            {
                Singleton<TdirManager>.GetInstance().EnterGame(tdirUrl);
            }
        }
        else
        {
            string strContext = string.Format(Localization.instance.Get("UpdateErrorForceIntoGame"), "0");
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(strContext, (UIMessageBox mb) =>
                {
                    // The first callback finishes the update flow and restores the time scale; the
                    // second quits.
                    MonoSingleton<UpdateStrtegy>.GetInstance().onFinishUpdate();
                    Time.timeScale = 1; //	恢复时间流速，确保进入游戏后在大厅中也正常
                },
                (UIMessageBox mb) =>
                {
                    MonoSingleton<UpdateStrtegy>.GetInstance().QuitGame();
                });
        }
    }

    private void BackClickHandler(GameObject go)
    {
        // Disables both buttons so the back action cannot be triggered again before the control is
        // enabled.
        SetBtnState(false);

        // From the launch state the login server view is shown again; otherwise the pending login
        // is cancelled.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "LaunchState")
        {
            MonoSingleton<UILaunchManager>.GetInstance().ChangeViewType(UILaunchManager.ViewType.LoginSvr);
        }
        else
        {
            Singleton<OnlineModule>.GetInstance().CancelLogin();
        }
    }

    private bool CheckReferenceValid()
    {
        if (MySvrBtn != null && RecommondSvrBtn != null && SvrGroupList != null && SvrList != null && EnterGameBtn != null && BackBtn != null && MyOwnSvrList != null)
        {
            return true;
        }
        else
        {
            ssLogger.LogError("UISvrListControl gameobject relevance error");
            return false;
        }
    }

    private void SetBtnState(bool state)
    {
        // Buttons without a BoxCollider are left as they are.
        if (EnterGameBtn.GetComponent(typeof(BoxCollider)))
        {
            (EnterGameBtn.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = state;
        }

        if (BackBtn.GetComponent(typeof(BoxCollider)))
        {
            (BackBtn.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = state;
        }
    }
}
