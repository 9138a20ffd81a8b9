/*
 * Displays one friend entry in a scrolling friend list and sends its button presses to the friend,
 * chat, rank, arena and detail managers. RefreshContent fills the portrait block, the names, the
 * heart button and the last-login label from a HallRankFriend, and then sets the row's button
 * mode. The row has two modes, chosen through ReadyToDeleteFriend. Delete mode shows the remove
 * and block buttons and freezes the heart countdown. Normal mode shows chat and heart instead.
 * Update repaints the heart cooldown every frame and the last-login label about once a minute,
 * using the friend record stored by RefreshContent.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIFriendListItem : ScrollViewAdapterItemBase
{
    public UICommSocialPlayerItem socialPlayerItem;

    public GameObject gameInfo;
    public UILabel gameNameLbl;
    public GameObject socialInfo;
    public UILabel socialNameLbl;
    public UILabel roleNameLbl;

    public UIGridExtended btns;
    public UIEventListener removeBtn;
    public UIEventListener showDetailBtn;
    public UIEventListener headBtn;
    public UIEventListener chatBtn;
    public UIEventListener heartButton;
    public UIEventListener blockBtn;//屏蔽功能

    public UIEventListener qiecuoBtn;

    private HallRankFriend _friend;

    private bool mIsReady = false;

    /// <summary>
    /// Next Time.time, in whole seconds, at which Update refreshes the last-login label; the
    /// starting value of 1 also marks the first refresh.
    /// </summary>
    private int nextUpdate = 1;
	// Use this for initialization
	void Start ()
	{
	    removeBtn.onClick = RemoveBtnClickHandler;
        blockBtn.onClick = BlockBtnClickHandler;
        showDetailBtn.onClick = ShowDetailBtnClickHandler;
        headBtn.onClick = ShowDetailBtnClickHandler;

        chatBtn.onClick = ChatBtnClickHandler;
        qiecuoBtn.onClick = QiecuoBtnClickHandler;

        heartButton.onClick = HeartClickHandler;
        // The heart button appears only when the hall heart-send function is open.
        heartButton.gameObject.SetActive(MonoSingleton<Boot>.GetInstance().IsFuncOpen(SHIELD_UI_MACRO.SHIELD_UI_MACRO_HALL_HEARSEND));

        if (btns != null)
	    {
	        btns.Reposition();
	    }
	}
    void OnDisable()
    {
    }

    /// <summary>
    /// isReady picks delete mode; isSocialFriend shows the social-name block instead of the
    /// game-name block.
    /// </summary>
    public void RefreshContent(HallRankFriend friend, bool isReady = false, bool isSocialFriend = true)
    {
        mIsReady = isReady;
        _friend = friend;

        // Copies only the fields the shared portrait widget needs into a fresh SocialPlayerInfo.
        SocialPlayerInfo _info = new SocialPlayerInfo();
        _info.fightPower = _friend.fightValue;
        _info.frameIconID = _friend.faceFrameID;
        _info.portrait = _friend.iconUrl;
        _info.profession = (int)_friend.profession;
        _info.resId = _friend.resID;
        _info.roleLevel = _friend.level;

        socialPlayerItem.RefreshContent(_info);

        gameInfo.SetActive(!isSocialFriend);
        socialInfo.SetActive(isSocialFriend);
        string tmpName = StringHelper.ValidString(friend.socialName);
        // Long social names are cut to seven characters plus an ellipsis, e.g. "ABCDEFGHIJ"
        // becomes "ABCDEFG...".
        if (!string.IsNullOrEmpty(tmpName) && tmpName.Length > 7)
        {
            tmpName = tmpName.Substring(0, 7) + "...";
        }

        try
        {
            socialNameLbl.text = tmpName;
            string name = _friend.gameName;
            roleNameLbl.text = name;
            gameNameLbl.text = name;
        }
        catch (Exception)
        {
            // A failure while setting the labels is passed to Boot along with the raw names and
            // the open ID as a string.
            MonoSingleton<Boot>.GetInstance().ThrowRuntimeException(string.Format(
                "UIFriendListItem.Error tmpName = {0} friendName = {1} openid = {2}",
                _friend.socialName, _friend.gameName, StringHelper.BytesToString(_friend.openID)));
        }
        
        // RefreshCD reads mIsReady, so it must run after mIsReady is set above; in delete mode it
        // returns at once.
        RefreshCD();

        ReadyToDeleteFriend(isReady);

        // A zero login time passes 0 through, and RefreshLastTimeLogin then clears the label.
        if (0 == _friend.lastLoginTime)
            RefreshLastTimeLogin(0uL);
        else
            RefreshLastTimeLogin(_friend.lastLoginTime);
    }

    void RemoveBtnClickHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsDeleteFriend"),
            RemoveFriendConfirm, RemoveFriendCancel);
    }

    void BlockBtnClickHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsBlockFriend"),
            BlockFriendConfirm, BlockFriendCancel);
    }

    void RemoveFriendConfirm(UIMessageBox mb)
    {
        Singleton<FriendManager>.GetInstance().RequestRemoveFriend(_friend.openID, _friend.ullRolaId);
    }
    void BlockFriendConfirm(UIMessageBox mb)
    {
        Singleton<FriendManager>.GetInstance().RequestBlockFriend(_friend.openID, _friend.ullRolaId);
    }

    void BlockFriendCancel(UIMessageBox mb)
    {
    }
    void RemoveFriendCancel(UIMessageBox mb)
    {
    }

    /// <summary>
    /// Builds the detail request from the cached friend. The attribute pile carries the member id,
    /// resID as the profession, and the level.
    /// </summary>
    void ShowDetailBtnClickHandler(GameObject go)
    {
        RankFriendDetail rankFriendInfo = new RankFriendDetail();
        rankFriendInfo.openID = StringHelper.BytesToString(_friend.openID);
        rankFriendInfo.code = _friend.ullRolaId;
        rankFriendInfo.gameName = _friend.gameName;
        rankFriendInfo.portrait = _friend.iconUrl;
        rankFriendInfo.socialName = _friend.socialName;
        rankFriendInfo.fightPower = _friend.fightValue;
        rankFriendInfo.frameIconID = _friend.faceFrameID;
        rankFriendInfo.roleAtttrPile = CommonAttributePile.Transform(new RoleAttrPile());
        if (rankFriendInfo.roleAtttrPile != null)
        {
            rankFriendInfo.roleAtttrPile.AddAttr64((byte) RoleAttr.RA_MEMBERID, _friend.ullRolaId);
            rankFriendInfo.roleAtttrPile.AddAttr((byte) RoleAttr.RA_PROFESSION, _friend.resID);
            rankFriendInfo.roleAtttrPile.AddAttr((byte) RoleAttr.RA_LEVEL, (uint)_friend.level);
        }
        MonoSingleton<UICommonManager>.GetInstance().hallRankFriendDetailPanel.RequestRankPlayerInfo(rankFriendInfo);
    }

    void EmailBtnClickHandler(GameObject go)
    {
        
    }
    void SendGiftBtnClickHandler(GameObject go)
    {
        
    }

    /// <summary>
    /// Sparring needs a friend and the PVP sparring unlock. Hall notices are held back, the hall
    /// returns to the Social view, and the normal PVP arena starts the match.
    /// </summary>
    void QiecuoBtnClickHandler(GameObject go)
    {
        if (null == _friend)
            return;

        if (!Singleton<UnlockDataManager>.GetInstance().CheckUnlock(UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_PVP_QIECUO))
            return;


        MonoSingleton<HallNtfPanelSquence>.GetInstance().IsAllowToShow = false;
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Social);
        var arena = Singleton<ArenaMgrHolder>.GetInstance().GetInst(ArenaType.PvpNormal);
        if (null != arena)
        {
            string openID = StringHelper.BytesToString(_friend.openID);
            arena.StartQieCuo(openID,_friend.ullRolaId,_friend.gameName,(ushort)_friend.resID, _friend.iconUrl, 
                _friend.faceFrameID, (uint)_friend.level);
        }
    }

    void ChatBtnClickHandler(GameObject go)
    {
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Social);
        MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.controlEnabled = true;
        MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.AddChatTab(StringHelper.BytesToString(_friend.openID), _friend.ullRolaId, _friend.gameName, _friend.iconUrl, ChatRoomManager.GetInstance().FormartTabID(_friend.ullRolaId));
    }

    /// <summary>
    /// When online, the heart goes through RankMgr as a request. When offline, the send-heart panel
    /// opens with the open ID and a flag for whether the rank type is FRIEND.
    /// </summary>
    void HeartClickHandler(GameObject go)
    {
        if (Singleton<OnlineModule>.GetInstance().IsOnline)
        {
            Singleton<RankMgr>.GetInstance().RequestSendHeart(_friend);
        }
        else
        {
            string openID = StringHelper.BytesToString(_friend.openID);
            MonoSingleton<UIHallManager>.GetInstance().ShowSendHeartPanel(openID, RANKERTYPE.RANKERTYPE_FRIEND == _friend.rankType);
        }
    }

    /// <summary>
    /// When online, the heart button is enabled only if the friend is not cooling down and the
    /// friend's open ID differs from the player's own.
    /// </summary>
    public void RefreshCD()
    {
        if (mIsReady)
        {
            return;
        }
        // A positive cooldown shows the remaining time on the button; otherwise the localized
        // send-heart text is shown.
        if (_friend != null && _friend.sendTicketCDTime > 0)
        {
            UpdateCDTime();
        }
        else
        {
            heartButton.GetComponent<UIBaseButton>().SetText(Localization.instance.Get("FriendListSendHeart"));
        }
        if (Singleton<OnlineModule>.GetInstance().IsOnline && _friend != null)
        {
            heartButton.GetComponent<UIBaseButton>().SetEnable(!_friend.sendTicketCooling && StringHelper.UTF8BytesToString(ref _friend.openID) != Singleton<AuthManager>.GetInstance().OpenID);
        }
    }

    void Update()
    {
        if (mIsReady)
        {
            return;
        }
        if (_friend != null)
        {
            if (_friend.sendTicketCDTime > 0)
            {
                UpdateCDTime();
            }
            else
            {
                heartButton.GetComponent<UIBaseButton>().SetText(Localization.instance.Get("FriendListSendHeart"));
            }
        }
        // Example: if the first frame past one second is at Time.time 1.4, nextUpdate becomes 61
        // and the label repaints again at about 61 s.
        if (Time.time >= nextUpdate)
        {
            bool bNoSub = false;
            // On the first pass the label is only repainted. On each later pass, after repainting,
            // the stored lastLoginTime drops by 60.
            if (nextUpdate ==1)
            {
                bNoSub = true;
            }
            nextUpdate = Mathf.FloorToInt(Time.time) + 60;
            if (timeLastLogin != null && _friend != null)
            {
                if (0 == _friend.lastLoginTime)
                    RefreshLastTimeLogin(0uL);
                else
                {
                    RefreshLastTimeLogin(_friend.lastLoginTime);
                    if (!bNoSub)
                    {
                        _friend.lastLoginTime -= 60;
                    }
                }
            }
        }
    }

    void UpdateCDTime()
    {
        heartButton.GetComponent<UIBaseButton>().SetText(UITools.TransformTimeText(_friend.sendTicketCDTime));
    }

    #region 删除好友处理
    /// <summary>
    /// Sets the mode flag that also stops the heart cooldown updates in RefreshCD and Update, then
    /// swaps which buttons are visible.
    /// </summary>
    public void ReadyToDeleteFriend(bool isReady = false)
    {
        mIsReady = isReady;
        if (isReady)
        {
            removeBtn.gameObject.SetActive(true);
            chatBtn.gameObject.SetActive(false);
            heartButton.gameObject.SetActive(false);
	        blockBtn.gameObject.SetActive(true);
        }
        else
        {
            removeBtn.gameObject.SetActive(false);
            chatBtn.gameObject.SetActive(true);
            heartButton.gameObject.SetActive(MonoSingleton<Boot>.GetInstance().IsFuncOpen(SHIELD_UI_MACRO.SHIELD_UI_MACRO_HALL_HEARSEND));
	        blockBtn.gameObject.SetActive(false);
        }
        if (btns != null)
        {
            // Re-lays out the button grid, since showing or hiding buttons changes what it holds.
            btns.Reposition();
        }
    }
    #endregion

    public void RefreshLastTimeLogin(ulong time)
    {
        Debug.Log("Error Time:" + time);
        // Writes the label only while it is active in the hierarchy. Zero becomes an empty string;
        // any other value is formatted by StringHelper.
        if (timeLastLogin != null && timeLastLogin.gameObject.activeInHierarchy)
            
            timeLastLogin.text = 0 != time ? StringHelper.GetFormatSendTimeString2((ulong)time) : string.Empty;
    }

    public UILabel timeLastLogin;
}
