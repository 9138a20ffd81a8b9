/*
 * Runs the my-family window. A tab bar switches among overview, member, applicant, history and
 * member-rank views, and buttons cover entering the family map, leaving, upgrading, the rules and
 * auto-join settings. OnPreInitialize wires buttons and tabs, requests the brief info and
 * subscribes to FamilyManager events; OnDispose removes those subscriptions. Several list requests
 * are sent only on a tab's first visit, and actions that depend on location check whether the top
 * state is the hall or the family map. Auto-join runs as a chain: a check request, an event that
 * opens the settings object, a confirm that shows a summary, then the setting request.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIMyFamilyTabControl : UIBaseTabBarControl
{
	/// <summary>
	/// These values double as indexes into mTabItems, and count equals that array's length.
	/// </summary>
	private enum ViewType
	{
		overview = 0,
		member = 1,
		apply = 2,
		histroyMember = 3,
		allComplaint = 4,
		memberRank = 5,
		count = 6
	}

	public UIEventListener enterFamilyMapBtn;

	public UIEventListener leaveFamilyBtn;

	public UIEventListener familyDesBtn;

	public UIEventListener upgradefamilyBtn;

	public UIEventListener settingAutoJoinBtn;

	public UIEventListener confirmSettingBtn;

	public UIEventListener cancelSettingBtn;

	public UIEventListener confirmSettingResultBtn;

	public UIEventListener openRuleBtn;

	public UIEventListener closeRuleBtn;

	public UIFamilyMemberPanel memberPanel;

	public UIFamilyOverviewPanel overviewPanel;

	public GameObject mApplyManageControl;

	public GameObject mHistoryMemberControl;

	public GameObject mAllComplaintControl;

	public GameObject mSettingAutoJoinObj;

	public GameObject mSettingAutoJoinConfirmObj;

	public UILabel mSettingAutoJoinConfirmContent;

	private UICommonTabBar mUICommonTabBar;

	/// <summary>
	/// Holds tab items by ViewType index. Slot 4 is never filled, so TabBarChangeHandler never
	/// yields allComplaint.
	/// </summary>
	private UITabBarItem[] mTabItems;

	/// <summary>
	/// These flags send each list request only on the first visit to its tab. Nothing here sets
	/// them back to true, so later visits show the panel without a new request.
	/// </summary>
	private bool bNeedReqApplyList = true;

	private bool bNeedReqMemberList = true;

	private bool bNeedReqHistoryMemberList = true;

	private bool bNeedReqComplainterList = true;

	private string memberRankPrefabPath = "UIPrefabs/FamilyBattle/Common/MemberRank/UIFamilyBattleMemberRankControl";

	private UIFamilyBattleMemberRankControl memberRankControl;

	/// <summary>
	/// Cached when the brief info response arrives; the upgrade confirmation and both cost checks
	/// read this copy.
	/// </summary>
	private MyFamilyBriefInfo briefInfo;

	private FamilyManager familyManager;

	protected override void OnPreInitialize()
	{
		if (enterFamilyMapBtn != null)
		{
			enterFamilyMapBtn.onClick = OnEnterFamilyMapHandler;
		}
		if (leaveFamilyBtn != null)
		{
			leaveFamilyBtn.onClick = OnLeaveFamilyHandler;
		}
		if (familyDesBtn != null)
		{
			familyDesBtn.onClick = OnFamilyDesHandler;
		}
		if (upgradefamilyBtn != null)
		{
			upgradefamilyBtn.onClick = OnFamilyUpgrade;
		}
		if (settingAutoJoinBtn != null)
		{
			settingAutoJoinBtn.onClick = OnSettingAutoJoinBtn;
		}
		if (confirmSettingBtn != null)
		{
			confirmSettingBtn.onClick = OnConfirmSetting;
		}
		if (cancelSettingBtn != null)
		{
			cancelSettingBtn.onClick = OnCancelSetting;
		}
		if (confirmSettingResultBtn != null)
		{
			confirmSettingResultBtn.onClick = OnConfirmResultBtn;
		}
		if (openRuleBtn != null)
		{
			openRuleBtn.onClick = OnOpenRuleBtn;
		}
		if (closeRuleBtn != null)
		{
			closeRuleBtn.onClick = OnCloseRuleBtn;
		}
		// Tabs are added in display order, but their array slots follow ViewType, so
		// TabBarChangeHandler can cast the index it finds.
		UITools.InitComponent(ref mUICommonTabBar, base.transform, "FamilyDetailCommonTabBar");
		if (mUICommonTabBar != null)
		{
			mTabItems = new UITabBarItem[6];
			mTabItems[0] = mUICommonTabBar.AddItem(Localization.instance.Get("FamilyDetailTabName"));
			mTabItems[1] = mUICommonTabBar.AddItem(Localization.instance.Get("FamilyMemberTabName"));
			mTabItems[2] = mUICommonTabBar.AddItem(Localization.instance.Get("FamilyMemberDetailTabName"));
			mTabItems[3] = mUICommonTabBar.AddItem(Localization.instance.Get("FamilyHistoryMember"));
			mTabItems[5] = mUICommonTabBar.AddItem(Localization.instance.Get("FamilyMemberRank"));
			mUICommonTabBar.Reposition();
			mUICommonTabBar.tabBar.StateChangeEvent += TabBarChangeHandler;
			UIEventListener.Get(mUICommonTabBar.backButton).onClick = OnBackFamilyHandler;
		}
		familyManager = Singleton<FamilyManager>.GetInstance();
		// The brief info arrives through MyFamilyBriefInfoResEvent, which refreshes the overview
		// and the upgrade button.
		familyManager.RequestMyFamilyBriefInfo();
		familyManager.ChangeFamilyOwnerSuccess += HandleChangeOwner;
		familyManager.MyFamilyBriefInfoResEvent += HandleMyFamilyBriefInfoResEvent;
		Singleton<FamilyManager>.GetInstance().RecieveAutoSettingJoin += RefreshAutoJoinItem;
		// The player is already on the family map, so the enter button is hidden.
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState && enterFamilyMapBtn != null)
		{
			enterFamilyMapBtn.gameObject.SetActive(false);
		}
		if (Singleton<FamilyManager>.GetInstance().IsFamilyOwner() && leaveFamilyBtn != null)
		{
			leaveFamilyBtn.gameObject.SetActive(false);
		}
		// Both the auto-join button and the rules button go through SetRightBtn under the same
		// FAMILY_MANAGER_AUTO_JOIN right, each with its click handler passed again.
		Singleton<FamilyManager>.GetInstance().SetRightBtn(FamilyRightType.FAMILY_MANAGER_AUTO_JOIN, settingAutoJoinBtn, OnSettingAutoJoinBtn, shouldBeGray: false);
		Singleton<FamilyManager>.GetInstance().SetRightBtn(FamilyRightType.FAMILY_MANAGER_AUTO_JOIN, openRuleBtn, OnOpenRuleBtn, shouldBeGray: false);
	}

	private void HandleMyFamilyBriefInfoResEvent()
	{
		briefInfo = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo;
		if (overviewPanel != null && overviewPanel.gameObject.activeSelf)
		{
			overviewPanel.RefreshContent();
		}
		if (upgradefamilyBtn != null)
		{
			// The button is shown only to the owner, only once brief info exists, and only while
			// the family is below the top level.
			if (Singleton<FamilyManager>.GetInstance().IsFamilyOwner() && briefInfo != null && !Singleton<FamilyConstDataManager>.GetInstance().IsTopLevel(briefInfo.familyLevel))
			{
				upgradefamilyBtn.gameObject.SetActive(true);
			}
			else
			{
				upgradefamilyBtn.gameObject.SetActive(false);
			}
		}
	}

	protected override void OnIntializeRepeat()
	{
		// Each reopening starts back on the overview tab.
		mUICommonTabBar.tabBar.currentIndex = 0;
	}

	private void TabBarChangeHandler()
	{
		UITabBarItem currentItem = mUICommonTabBar.tabBar.currentItem;
		if (currentItem == null)
		{
			ssLogger.LogError("the item is null");
			return;
		}
		// Matches by reference, so the index found is the ViewType.
		for (int i = 0; i < mTabItems.Length; i++)
		{
			if (mTabItems[i] == currentItem)
			{
				ChangeViewType((ViewType)i);
				break;
			}
		}
	}

	private void ChangeViewType(ViewType viewType)
	{
		// Every view is hidden first, so only the chosen one stays visible.
		if (overviewPanel != null)
		{
			overviewPanel.gameObject.SetActive(value: false);
		}
		if (memberPanel != null)
		{
			memberPanel.gameObject.SetActive(value: false);
		}
		if (mApplyManageControl != null)
		{
			mApplyManageControl.SetActive(value: false);
		}
		if (mHistoryMemberControl != null)
		{
			mHistoryMemberControl.SetActive(value: false);
		}
		if (mAllComplaintControl != null)
		{
			mAllComplaintControl.SetActive(value: false);
		}
		if (memberRankControl != null)
		{
			memberRankControl.gameObject.SetActive(value: false);
		}
		switch (viewType)
		{
		case ViewType.overview:
			if (overviewPanel != null)
			{
				overviewPanel.gameObject.SetActive(value: true);
				overviewPanel.RefreshContent();
			}
			break;
		case ViewType.member:
			if (memberPanel != null)
			{
				if (bNeedReqMemberList)
				{
					Singleton<FamilyManager>.GetInstance().RequestMemberList();
					bNeedReqMemberList = false;
				}
				memberPanel.gameObject.SetActive(value: true);
				memberPanel.RefreshContent();
			}
			break;
		case ViewType.apply:
			if (mApplyManageControl != null)
			{
				// Opening the applicant view also closes the auto-join settings object.
				mSettingAutoJoinObj.gameObject.SetActive(value: false);
				mApplyManageControl.gameObject.SetActive(value: true);
			}
			if (bNeedReqApplyList)
			{
				Singleton<FamilyManager>.GetInstance().RequestApplyerList();
				bNeedReqApplyList = false;
			}
			break;
		case ViewType.histroyMember:
			if (mHistoryMemberControl != null)
			{
				mHistoryMemberControl.SetActive(value: true);
			}
			// History is requested on every visit, unlike the other lists.
			Singleton<FamilyManager>.GetInstance().RequestHistoryMemberList();
			break;
		case ViewType.allComplaint:
			if (mAllComplaintControl != null)
			{
				mAllComplaintControl.SetActive(value: true);
			}
			if (bNeedReqComplainterList)
			{
				Singleton<FamilyManager>.GetInstance().RequestComplaintList();
				bNeedReqComplainterList = false;
			}
			break;
		case ViewType.memberRank:
			// The rank control is created from its prefab on first use and reused afterwards.
			RegisterMemberRankControl();
			break;
		}
	}

	private void OnBackFamilyHandler(GameObject go)
	{
		// In the hall, the control is disabled and the hall returns to its family view. On the
		// family map, the window is closed through UIFamilyManager. In any other state, nothing
		// happens.
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			base.controlEnabled = false;
			MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.VT_MY_FAMILY);
		}
	}

	private void OnEnterFamilyMapHandler(GameObject go)
	{
		if (enterFamilyMapBtn != null)
		{
			// The button is hidden at once, but only the hall calls CheckMemberInfoBeforeEnterMap.
			enterFamilyMapBtn.gameObject.SetActive(value: false);
		}
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			MonoSingleton<FamilyMapManager>.GetInstance().CheckMemberInfoBeforeEnterMap();
		}
	}

	private void OnLeaveFamilyHandler(GameObject go)
	{
		string msg = Localization.instance.Get("FAMILY_LEAVE_FAMILY_QUEST");
		MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(msg, UIMessageBox.Type.OKCancel, ConfirmLeaveFamily);
	}

	private void OnFamilyUpgrade(GameObject go)
	{
		MyFamilyBriefInfo myFamilyBriefInfo = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo;
		if (myFamilyBriefInfo == null)
		{
			return;
		}
		uint familyLevel = myFamilyBriefInfo.familyLevel;
		// The next level's costs feed the confirmation text, power cost first and then money cost.
		// With no next-level data, no dialog opens.
		FamilyLevelData nextLevelData = Singleton<FamilyConstDataManager>.GetInstance().GetLevelData(familyLevel + 1);
		if (nextLevelData != null)
		{
			string msg = Localization.instance.Get("FAMILY_UPGRADE_NOTE", nextLevelData.dwPowerCost, nextLevelData.dwMoneyCost);
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(msg, UIMessageBox.Type.OKCancel, OkUpgrade);
		}
	}

	private void OnSettingAutoJoinBtn(GameObject go)
	{
		Singleton<FamilyManager>.GetInstance().RequestCheckAutoJoinInfo();
	}

	private void RefreshAutoJoinItem()
	{
		mSettingAutoJoinObj.gameObject.SetActive(value: true);
	}

	private void OnConfirmSetting(GameObject go)
	{
		// The summary is built before the confirm object is shown and the settings object is
		// hidden.
		mSettingAutoJoinConfirmContent.text = CombineAutoJoinString();
		mSettingAutoJoinConfirmObj.SetActive(value: true);
		mSettingAutoJoinObj.SetActive(value: false);
	}

	private string CombineAutoJoinString()
	{
		string autoJoinText = string.Empty;
		// autoJoinCondition is read with uint keys 0 to 3. If all four are zero, the text is only
		// the no-condition message.
		if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[0u] == 0 && Singleton<FamilyManager>.GetInstance().autoJoinCondition[1u] == 0 && Singleton<FamilyManager>.GetInstance().autoJoinCondition[2u] == 0 && Singleton<FamilyManager>.GetInstance().autoJoinCondition[3u] == 0)
		{
			autoJoinText += Localization.instance.Get("FAMILY_AUTO_JOIN_NO_CONDITION");
			return autoJoinText;
		}
		autoJoinText += Localization.instance.Get("FAMILY_AUTO_JOIN_CONFIRM_TITLE");
		autoJoinText += "\n";
		// Otherwise the title is followed by one line for each nonzero condition among 0, 1 and 2,
		// while condition 3 counts only in the all-zero test. Values 30, 0, 0, 0 give the title, a
		// newline, the level line and a newline.
		if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[0u] != 0)
		{
			autoJoinText += Localization.instance.Get("FAMILY_AUTO_JOIN_CONFIRM_LEVEL", Singleton<FamilyManager>.GetInstance().autoJoinCondition[0u]);
			autoJoinText += "\n";
		}
		if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[1u] != 0)
		{
			autoJoinText += Localization.instance.Get("FAMILY_AUTO_JOIN_CONFIRM_BATTLEPOWER", Singleton<FamilyManager>.GetInstance().autoJoinCondition[1u]);
			autoJoinText += "\n";
		}
		if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[2u] != 0)
		{
			autoJoinText += Localization.instance.Get("FAMILY_AUTO_JOIN_CONFIRM_JJCRANK", Singleton<FamilyManager>.GetInstance().autoJoinCondition[2u]);
			autoJoinText += "\n";
		}
		return autoJoinText;
	}

	private void OnCancelSetting(GameObject go)
	{
		mSettingAutoJoinObj.SetActive(value: false);
	}

	private void OnConfirmResultBtn(GameObject go)
	{
		// Closes the summary before sending the auto-join setting request.
		mSettingAutoJoinConfirmObj.SetActive(value: false);
		Singleton<FamilyManager>.GetInstance().RequestSettingAutoJoinInfo();
	}

	private void OnOpenRuleBtn(GameObject go)
	{
		MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FAMILY_AUTO_JOIN_EXPLAIN"), 60);
	}

	private void OnCloseRuleBtn(GameObject go)
	{
	}

	private void OkUpgrade(UIMessageBox mb)
	{
		uint familyLevel = briefInfo.familyLevel;
		FamilyLevelData nextLevelData = Singleton<FamilyConstDataManager>.GetInstance().GetLevelData(familyLevel + 1);
		// Money is checked before construction power. Because && stops at the first shortage, at
		// most one tip shows, and the request asks for exactly the next level.
		if (nextLevelData != null && CheckFamilyMoney(nextLevelData.dwMoneyCost) && CheckConstructPower(nextLevelData.dwPowerCost))
		{
			Singleton<FamilyManager>.GetInstance().RequestUpgradeFamily(familyLevel + 1);
		}
	}

	private bool CheckFamilyMoney(uint value)
	{
		// Without cached brief info, both checks fail without showing a tip.
		if (briefInfo == null)
		{
			return false;
		}
		if (briefInfo.familyMoney < value)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_UPGRADE_BE_SHORT_Of_FAMILY_MONEY"));
			return false;
		}
		return true;
	}

	private bool CheckConstructPower(uint value)
	{
		if (briefInfo == null)
		{
			return false;
		}
		if (briefInfo.familyContructPower < value)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CSERR_FAMILY_POWER_NOT_ENOUGH"));
			return false;
		}
		return true;
	}

	private void OnFamilyDesHandler(GameObject go)
	{
		string msg = Localization.instance.Get("FAMILY_RULE_DESCRIPTION");
		// The rule control is chosen by state, and this window hides while the rules are up.
		// RuleCloseHandler shows it again when they close.
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(msg, 20, RuleCloseHandler);
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			MonoSingleton<UIFamilyManager>.GetInstance().commonRuleControl.Show(msg, 20, RuleCloseHandler);
		}
		base.gameObject.SetActive(value: false);
	}

	private void RuleCloseHandler()
	{
		base.gameObject.SetActive(value: true);
	}

	private void ConfirmLeaveFamily(UIMessageBox mb)
	{
		// From the hall, the leave request goes straight out. On the family map, the request to
		// exit the map is sent instead.
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			Singleton<FamilyManager>.GetInstance().RequestLeaveFamily();
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			Singleton<FamilyManager>.GetInstance().RequestExitMapBeforeLeaveFamily();
		}
	}

	private void HandleChangeOwner()
	{
		// After an ownership change, the window goes back as if the back button were pressed; the
		// handler does not read its argument.
		OnBackFamilyHandler(null);
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		// Unsubscribes from the instance the subscriptions used, then disposes and destroys any
		// rank control.
		if (familyManager != null)
		{
			familyManager.ChangeFamilyOwnerSuccess -= HandleChangeOwner;
			familyManager.MyFamilyBriefInfoResEvent -= HandleMyFamilyBriefInfoResEvent;
			Singleton<FamilyManager>.GetInstance().RecieveAutoSettingJoin -= RefreshAutoJoinItem;
		}
		UnRegisterMemberRankControl();
	}

	/// <summary>
	/// Returns bit index of input as 0 or 1: the left shift moves that bit to bit 31 and the right
	/// shift brings it down, clearing the rest. For input 5 (binary 101), index 2 shifts left by 29
	/// and gives 1, while index 1 gives 0.
	/// </summary>
	private uint GetbitValue(uint input, int index)
	{
		if (index > 32)
		{
			return 0u;
		}
		int leftShift = 31 - index;
		uint shifted = input << leftShift;
		return shifted >> 31;
	}

	private void RegisterMemberRankControl()
	{
		// An existing instance is reused by showing it.
		if (null != memberRankControl)
		{
			memberRankControl.gameObject.SetActive(value: true);
			return;
		}
		GameObject prefab = ResourceLoader.Load(memberRankPrefabPath) as GameObject;
		// A missing prefab or component leaves memberRankControl null, so the next visit tries
		// loading again.
		if (null != prefab)
		{
			GameObject rankControlObject = UITools.Instantiate(prefab, base.transform);
			if (null != rankControlObject)
			{
				memberRankControl = rankControlObject.GetComponent<UIFamilyBattleMemberRankControl>();
			}
		}
	}

	private void UnRegisterMemberRankControl()
	{
		if (null != memberRankControl)
		{
			memberRankControl.Dispose();
			Object.Destroy(memberRankControl.gameObject);
			// Clearing the reference lets a later RegisterMemberRankControl load a fresh instance.
			memberRankControl = null;
		}
	}
}
