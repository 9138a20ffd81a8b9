/*
 * Runs the friend-management screen as a tab bar with four views: friend list, add friend, invites
 * and block list. Each view maps to a child control on UIHallManager. A tab change or a
 * ChangeViewType call disables the outgoing view's control and then enables the new one. The
 * friend list first locks the screen and waits for a rank-list reply before showing. The control
 * keeps the new-friend and invite badges in step with FriendManager while it is enabled. It also
 * switches whether friend invites are refused, by sending a request to the server.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIFriendMgrControl : UIBaseTabBarControl
{
    /// <summary>
    /// Tab indexes are cast straight to this enum, so tab order must match: FriendList 0, AddFriend
    /// 1, FriendInvite 2, BlockList 3.
    /// </summary>
    public enum ViewType
    {
        FriendList,
        AddFriend,
        FriendInvite,
        BlockList,

    }

    public UITabBar tabBar;
    public GameObject backButton;
    public GameObject newFriendMsgTip;
    public UILabel newFriendMsgCntLbl;
    public GameObject inviteMsgTip;
    public UILabel inviteMsgCntLbl;
    public UILabel socialFriendLblSel;
    public UILabel socialFriendLblUnSel;
    public UIEventListener refuseInvite;
    public UILabel refuseInviteLabelY;
    public UIEventListener refreshBtn;

    public ViewType currentViewType
    {
        get;
        private set;
    }


    /// <summary>
    /// currentViewType changes between the pre and post steps, so code run before the change sees
    /// the old view and code run after sees the new one.
    /// </summary>
    public void ChangeViewType(ViewType viewType)
    {
        PreChangeView();
        currentViewType = viewType;
        PostChangeView();
    }

    /// <summary>
    /// Turns off the child control of the view held in currentViewType. Each control is touched
    /// only when its m-prefixed field on UIHallManager tests true.
    /// </summary>
    protected override void OnPreChangeView()
    {
        switch (currentViewType)
        {
            case ViewType.FriendList:
                if (MonoSingleton<UIHallManager>.GetInstance().mFriendListControl)
                    MonoSingleton<UIHallManager>.GetInstance().friendListControl.controlEnabled = false;
                break;
            case ViewType.AddFriend:
                if (MonoSingleton<UIHallManager>.GetInstance().mAddFriendControl)
                    MonoSingleton<UIHallManager>.GetInstance().addFriendControl.controlEnabled = false;
                break;
            case ViewType.FriendInvite:
                if (MonoSingleton<UIHallManager>.GetInstance().mFriendInviteControl)
                    MonoSingleton<UIHallManager>.GetInstance().friendInviteControl.controlEnabled = false;
                break;
            case ViewType.BlockList:
                if (MonoSingleton<UIHallManager>.GetInstance().mBlockListControl)
                    MonoSingleton<UIHallManager>.GetInstance().blockListControl.controlEnabled = false;
                break;
            default:
                break;
        }
    }

    protected override void OnControlEnable()
    {
        UpdateFriendMsgCnt();
        // Refreshes the badges once before subscribing, so they are right before FriendManager
        // raises its first change event.
        FriendManager.GetInstance().onFriendMsgChanged += UpdateFriendMsgCnt;
    }

    protected override void OnControlDisable()
    {
        FriendManager.GetInstance().onFriendMsgChanged -= UpdateFriendMsgCnt;
        // Unsubscribes from the badge event and asks ImageUtil to collect images as the screen
        // goes away.
        ImageUtil.GetInstance().GC();
    }

    protected override void OnDispose()
    {
        FriendManager.GetInstance().onFriendMsgChanged -= UpdateFriendMsgCnt;
    }
    /// <summary>
    /// Each badge is hidden when its count is zero; otherwise it shows the count as a number.
    /// </summary>
    void UpdateFriendMsgCnt()
    {
        uint friendMsgCnt = FriendManager.GetInstance().newFriendMsgCnt;
        if (0 == friendMsgCnt)
        {
            newFriendMsgTip.SetActive(false);
        }
        else
        {
            newFriendMsgTip.SetActive(true);
            newFriendMsgCntLbl.text = friendMsgCnt.ToString();
        }

        friendMsgCnt = FriendManager.GetInstance().friendInviteMsgCnt;
        if (0 == friendMsgCnt)
        {
            inviteMsgTip.SetActive(false);
        }
        else
        {
            inviteMsgTip.SetActive(true);
            inviteMsgCntLbl.text = friendMsgCnt.ToString();
        }
    }
    protected override void OnPostChangeView()
    {
        // The refuse toggle and the refresh button are hidden for every view; only the invite view
        // and the add-friend view turn their own button back on.
        if (null != refuseInvite)
            refuseInvite.gameObject.SetActive(false);
        if (null != refreshBtn)
            refreshBtn.gameObject.SetActive(false);
        switch (currentViewType)
        {
            case ViewType.FriendList:
		        // The screen stays locked until ShowFriendListControl handles the rank reply for
		        // page 0.
		        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
		        Singleton<RankMgr>.GetInstance().onGameFriendRankChanged += ShowFriendListControl;
		        Singleton<RankMgr>.GetInstance().RequestGameFriendRank((ushort)0, false);
                break;
            case ViewType.AddFriend:
                if (null != refreshBtn)
                {
                    refreshBtn.gameObject.SetActive(true);
                }
                // Turning the control off first makes the next line enable it again even if it was
                // already on.
                if (MonoSingleton<UIHallManager>.GetInstance().addFriendControl.controlEnabled == true)
                {
                    MonoSingleton<UIHallManager>.GetInstance().addFriendControl.controlEnabled = false;
                }
                MonoSingleton<UIHallManager>.GetInstance().addFriendControl.controlEnabled = true;
                break;
            case ViewType.FriendInvite:
                if(null != refuseInvite)
                    refuseInvite.gameObject.SetActive(true);
                MonoSingleton<UIHallManager>.GetInstance().friendInviteControl.controlEnabled = true;
                // Opening the invite view marks invite messages as read.
                Singleton<FriendManager>.GetInstance().ReadFriendInviteMsg();

                break;
            case ViewType.BlockList:
                MonoSingleton<UIHallManager>.GetInstance().blockListControl.controlEnabled = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs once per request: it unsubscribes itself, unlocks the screen, shows the list and marks
    /// new-friend messages as read.
    /// </summary>
    void ShowFriendListControl()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        Singleton<RankMgr>.GetInstance().onGameFriendRankChanged -= ShowFriendListControl;
        MonoSingleton<UIHallManager>.GetInstance().friendListControl.controlEnabled = true;
        Singleton<FriendManager>.GetInstance().ReadNewFriendMsg();
    }

    protected override void OnInitialize()
    {
        tabBar.StateChangeEvent += TabBarChangeHandler;
        
        UIEventListener.Get(backButton).onClick = BackClickHandler;
        refuseInvite.onClick = onHandleRefuseInvite;
        refreshBtn.onClick = onHandleRefreshInvite;
        // The label shows the current setting: "accept" while seclectInvite is false and "refuse"
        // while it is true.
        if (!Singleton<FriendManager>.GetInstance().seclectInvite)
        {
            refuseInviteLabelY.text = Localization.instance.Get("FriendInviteAccept");

        }
        else
        {
            refuseInviteLabelY.text = Localization.instance.Get("FriendInviteRefuse");
        }
    }

    protected override void OnIntializeRepeat()
    {
        tabBar.SetCurrentIndex((int)currentViewType, false);
    }

    void TabBarChangeHandler()
    {
        ChangeViewType((ViewType)tabBar.currentIndex);
    }

	/// <summary>
	/// Hardware back acts like the back button and also increments Boot's CloseWindowFlag.
	/// </summary>
	public override void OnBack()
	{
		Debug.Log(this.GetType().Name + " onback");
		BackClickHandler (null);
		Boot.GetInstance().CloseWindowFlag++;	
	}

    void BackClickHandler(GameObject go)
    {
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Social);
    }

    /// <summary>
    /// Returns the tab at index for the newbie guide, or null when the tab bar, its list or the
    /// index is out of range.
    /// </summary>
    public GameObject GetNewbieGuideTabbarGameObject(int index)
    {
        if (null != this.tabBar && null != this.tabBar.list && this.tabBar.list.Count > index && index >= 0)
        {
            return this.tabBar.list[index].gameObject;
        }
        return null;
    }
    #region 好友邀请

    private void onHandleRefreshInvite(GameObject go)
    {
        
        ssLogger.Log("点击了onHandleRefreshInvite--------------");
        Singleton<FriendManager>.GetInstance().RandomRecommendFriendListForInvite();
    }
    /// <summary>
    /// Flips seclectInvite along with its label and tip bubble, then sends the new value: 0 for
    /// accept, 1 for refuse. The local flag and label change before the reply arrives.
    /// </summary>
    private void onHandleRefuseInvite(GameObject go)
    {
        
        ssLogger.Log("点击了onHandleRefreshInvite--------------");
        if (Singleton<FriendManager>.GetInstance().seclectInvite)
        {
            refuseInviteLabelY.text = Localization.instance.Get("FriendInviteAccept");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FriendInviteAcceptBubble"), null, 1.5f, false);;
            Singleton<FriendManager>.GetInstance().seclectInvite = false;
            //0接收邀请1拒绝邀请
            SetIsRefuseReq(0);
        }
        else
        {
            refuseInviteLabelY.text = Localization.instance.Get("FriendInviteRefuse");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FriendInviteRefuseBublle"), null, 1.5f, false);;
            Singleton<FriendManager>.GetInstance().seclectInvite = true;
            //0接收邀请1拒绝邀请
            SetIsRefuseReq(1);
        }
    }
    //0接收邀请1拒绝邀请
    void SetIsRefuseReq(byte isRefuse)
    {
        var csPkg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_SETISREFUSE_REQ);
        csPkg.stBody.stCSSetIsRefuseReq.bIsRefuse = isRefuse;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref csPkg, SetIsRefuseRsp);
    }

    /// <summary>
    /// Only logs or shows an error tip. It does not change seclectInvite or the label.
    /// </summary>
    void SetIsRefuseRsp(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success)
        {
            ssLogger.LogWarning("OnReadFriendInvieMsgRsp Error: " + result.ToString());
            return;
        }

        CSSetIsRefuseRes rsp = msg.stBody.stCSSetIsRefuseRes;
        if (rsp == null)
            return;

        if (rsp.iResult != (int)CommErrCode.COMM_SUCC)
        {
            NetworkMsgHandler.ShowErrorTip((CommErrCode)rsp.iResult);
            return;
        }
        if (rsp.iResult == ((int)CommErrCode.COMM_SUCC))
        {
            ssLogger.Log("完成   设置是否拒绝 请求");
        }
    }

    #endregion
}
