/*
 * Drives the game-friend panel. It listens to rank and friend-manager events, turns the current
 * page of game-friend rank data into rows for UIFriendList, and handles the delete, invite and
 * batch send-heart buttons. eventFlag keeps pre-initialise and enable from subscribing twice;
 * disable and destroy unsubscribe. When online, enabling clears the list and sets page 0, which
 * sends a request; the rank-changed events then redraw. When offline, it redraws from the data
 * RankMgr already holds. Delete mode lives in deleteBtn.selected and is passed to both the rows
 * and the tip labels.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFriendListControl : UIBaseControl
{
	private enum SortType
	{
		SortByJoinTime,
		SortByLv,
		SortByFight
	}

	public UIFriendList friendList;

	public UILabel maxRemovePerDayLbl;

	public UILabel friendNumLbl;

	public UITabBarItem deleteBtn;

	public UIEventListener inviteBtn;

	/// <summary>
	/// Current page's rows with the player's own entry removed; DeleteFriendHandle refuses delete
	/// mode when it is empty.
	/// </summary>
	private List<HallRankFriend> _sortFriendList;

	public UIEventListener batchSendHeartBtn;

	private UITabBarItem _batchSendHeartTabBarItem;

	/// <summary>
	/// True while this control is subscribed to the manager events.
	/// </summary>
	private bool eventFlag;

	protected override void OnPreInitialize()
	{
		if (null != this.deleteBtn)
		{
			UIEventListener.Get(this.deleteBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.DeleteFriendHandle);
		}
		if (null != this.inviteBtn)
		{
			this.inviteBtn.onClick = new UIEventListener.VoidDelegate(this.InviteFriendHandle);
		}
	    if (null != this.batchSendHeartBtn)
	    {
	        // In iOS check mode the batch button is hidden and never wired, so
	        // _batchSendHeartTabBarItem stays null and BatchSendBtnStatusChange does nothing.
	        if (TdirManager.IsIOSCheckVersion)
	        {
	            if (this.batchSendHeartBtn.gameObject != null)
	            {
	                this.batchSendHeartBtn.gameObject.SetActive(false);
	            }
	        }
	        else
	        {
                this.batchSendHeartBtn.onClick = new UIEventListener.VoidDelegate(this.BatchSendHeartHandler);
                this._batchSendHeartTabBarItem = this.batchSendHeartBtn.gameObject.GetComponent<UITabBarItem>();
	        }
	    }
		if (!this.eventFlag)
		{
			Singleton<RankMgr>.GetInstance().onGameFriendRankChanged += new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSocialFriendRankChanged += new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSendHeartCDChanged += new RankMgr.RankChanged(this.RefreshSendHeartCD);
			Singleton<FriendManager>.GetInstance().onFriendListChanged += new FriendManager.FriendChanged(this.RequestListForced);
			Singleton<FriendManager>.GetInstance().onFriendInviteChanged += new FriendManager.FriendChanged(this.RequestListForced);
			this.eventFlag = true;
		}
	}

	/// <summary>
	/// Removing with a new delegate works because delegates compare equal by target and method.
	/// </summary>
	protected override void OnControlDisable()
	{
		if (this.eventFlag)
		{
			Singleton<RankMgr>.GetInstance().onGameFriendRankChanged -= new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSocialFriendRankChanged -= new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSendHeartCDChanged -= new RankMgr.RankChanged(this.RefreshSendHeartCD);
			Singleton<FriendManager>.GetInstance().onFriendListChanged -= new FriendManager.FriendChanged(this.RequestListForced);
			Singleton<FriendManager>.GetInstance().onFriendInviteChanged -= new FriendManager.FriendChanged(this.RequestListForced);
			this.eventFlag = false;
		}
	}

	/// <summary>
	/// On re-initialisation, leaves delete mode and reloads from page 0.
	/// </summary>
	protected override void OnIntializeRepeat()
	{
		this.deleteBtn.selected = false;
		this.TabBarChangeHandler();
	}

	protected override void OnControlEnable()
	{
		if (!this.eventFlag)
		{
			Singleton<RankMgr>.GetInstance().onGameFriendRankChanged += new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSocialFriendRankChanged += new RankMgr.RankChanged(this.RefreshContent);
			Singleton<RankMgr>.GetInstance().onSendHeartCDChanged += new RankMgr.RankChanged(this.RefreshSendHeartCD);
			Singleton<FriendManager>.GetInstance().onFriendListChanged += new FriendManager.FriendChanged(this.RequestListForced);
			Singleton<FriendManager>.GetInstance().onFriendInviteChanged += new FriendManager.FriendChanged(this.RequestListForced);
			this.eventFlag = true;
		}
		// Offline, no request is sent, so the list is drawn straight from cached rank data.
		if (!Singleton<OnlineModule>.GetInstance().IsOnline)
		{
			this.RefreshContent();
		}
		else
		{
			this.friendList.ClearContent();
			this.friendList.CurPage = 0;
		}
	}

	private void OnDestroy()
	{
		this.OnControlDisable();
	}

	/// <summary>
	/// After the friend list or invites change, re-fetches the page now shown with forced true.
	/// </summary>
	private void RequestListForced()
	{
		Singleton<RankMgr>.GetInstance().RequestGameFriendRank(this.friendList.CurPage, true);
	}

	public void RequestList(ushort page, bool forced = false)
	{
		Singleton<RankMgr>.GetInstance().RequestGameFriendRank(page, forced);
	}

	public void RefreshSendHeartCD()
	{
		this.BatchSendBtnStatusChange();
		this.friendList.RefreshSendHeartCD();
	}

	private void TabBarChangeHandler()
	{
		this.deleteBtn.selected = false;
		// The page request goes out first; RefreshContent then draws whatever is cached for page
		// 0.
		this.friendList.CurPage = 0;
		this.RefreshContent();
	}

	private void BatchSendBtnStatusChange()
	{
		if (this._batchSendHeartTabBarItem != null)
		{
			if (Singleton<RankMgr>.GetInstance().CheckBatchSendHeart(RANKERTYPE.RANKERTYPE_GAME_FRIEND))
			{
				this._batchSendHeartTabBarItem.selected = true;
			}
			else
			{
				this._batchSendHeartTabBarItem.selected = false;
			}
		}
	}

	public void RefreshContent()
	{
		this.RefreshList();
	}

	public void RefreshList()
	{
		// Skips the redraw while the panel is inactive; enabling it triggers a fresh load.
		if (base.gameObject == null)
		{
			return;
		}
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (null == this.friendList)
		{
			return;
		}
		if (null != this.inviteBtn && null != this.inviteBtn.gameObject)
		{
			this.inviteBtn.gameObject.SetActive(false);
		}
		if (null != this.deleteBtn && null != this.deleteBtn.gameObject)
		{
			this.deleteBtn.gameObject.SetActive(true);
		}
		// Count shown to the player: the rank total minus the player's own entry if it appears on
		// this page. Example: a total of 10 with self on this page shows 9.
		int friendCount = Singleton<RankMgr>.GetInstance().GameFriendRankTotalNum;
		ListView<HallRankGameFriend> gameFriendRankList = Singleton<RankMgr>.GetInstance().GetGameFriendRankList(this.friendList.CurPage);
		this._sortFriendList = new List<HallRankFriend>();
		if (gameFriendRankList != null)
		{
			for (int i = 0; i < gameFriendRankList.Count; i++)
			{
				HallRankGameFriend hallRankGameFriend = gameFriendRankList[i];
				if (hallRankGameFriend != null)
				{
					string openID = StringHelper.UTF8BytesToString(ref hallRankGameFriend.openID);
					// An entry counts as the player's own if it matches either the auth manager's
					// id or the platform login result's id.
					if (openID == Singleton<AuthManager>.GetInstance().OpenID || (WgPlatform.Instance.AuthRet != null && openID == WgPlatform.Instance.AuthRet.OpenID))
					{
						friendCount--;
					}
					else
					{
						this._sortFriendList.Add(hallRankGameFriend);
					}
				}
			}
		}
		if (null != this.deleteBtn)
		{
			UIBaseButton deleteButton = this.deleteBtn.GetComponent<UIBaseButton>();
			if (null != deleteButton)
			{
				// The delete button is disabled when no other friends are shown on this page.
				if (this._sortFriendList.Count == 0)
				{
					deleteButton.SetEnable(false, true);
				}
				else
				{
					deleteButton.SetEnable(true, false);
				}
			}
		}
		// Friend limit is the VIP bonus plus the base maximum constant.
		uint friendLimit = MonoSingleton<VipMgr>.GetInstance().GetCurVipRightValueS(VIP_RIGHT_TYPE.VIP_RIGHT_FRIEND_NUM_ADD) + Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_FRIEND_MAX_NUM);
		if (null != this.maxRemovePerDayLbl)
		{
			this.maxRemovePerDayLbl.text = Localization.instance.Get("FriendDeleteMax", new object[]
			{
				FriendManager.MAX_REMOVE_NUM_PER_DAY
			});
		}
		if (null != this.friendNumLbl)
		{
			this.friendNumLbl.text = Localization.instance.Get("FriendCount", new object[]
			{
				friendCount,
				friendLimit
			});
		}
		this.SetFriendTipsActive();
		// Passing deleteBtn.selected as the ready flag keeps delete mode on rows drawn after a
		// redraw; false marks the list as game friends.
		this.friendList.RefreshContent(this._sortFriendList, this.deleteBtn.selected, false);
		this.BatchSendBtnStatusChange();
	}

	private void DeleteFriendHandle(GameObject go)
	{
		if (this._sortFriendList == null || this._sortFriendList.Count == 0)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NoFriendDelect"), null, 1.5f, false);
			return;
		}
		// Toggles delete mode for the visible rows and swaps the count label for the daily-removal
		// label.
		this.deleteBtn.selected = !this.deleteBtn.selected;
		this.friendList.ReadyToDeleteFriend(this.deleteBtn.selected);
		this.SetFriendTipsActive();
	}

	/// <summary>
	/// Delete mode shows the daily removal limit; otherwise the friend count is shown.
	/// </summary>
	private void SetFriendTipsActive()
	{
		if (this.deleteBtn.selected)
		{
			this.maxRemovePerDayLbl.gameObject.SetActive(true);
			this.friendNumLbl.gameObject.SetActive(false);
		}
		else
		{
			this.maxRemovePerDayLbl.gameObject.SetActive(false);
			this.friendNumLbl.gameObject.SetActive(true);
		}
	}

	private void InviteFriendHandle(GameObject go)
	{
		Singleton<ShareMgr>.GetInstance().DoShare(ShareLogicType.SHARE_LOGIC_INVITE_FRIEND, null, null, WgShareMgr.ShareScene.Friend, ShareTag.Invite, ShareAct.Invite, ShareExt.None, null);
	}

    private void BatchSendHeartHandler(GameObject go)
    {
        VIP_RIGHT_TYPE flag = VIP_RIGHT_TYPE.VIP_RIGHT_BATCH_SEND_HEART;
        // A VIP value of 0 means the player lacks the batch-send right, so the VIP notice is shown
        // instead; otherwise a request is sent only if RankMgr reports a batch send is possible.
        if (MonoSingleton<VipMgr>.GetInstance().GetCurVipRightValueS(flag) == 0u)
        {
            MonoSingleton<VipMgr>.GetInstance().TryShowVipNotice(0u, flag);
        }
        else if (Singleton<RankMgr>.GetInstance().CheckBatchSendHeart(RANKERTYPE.RANKERTYPE_GAME_FRIEND))
        {
            Singleton<RankMgr>.GetInstance().RequestBatchSendHeart(RANKERTYPE.RANKERTYPE_GAME_FRIEND);
        }
    }
}
