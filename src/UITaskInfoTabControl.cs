/*
 * Drives the hall panel that switches between daily tasks, sign-in, achievements and tasks through
 * one tab bar, where tab index i maps to ViewType i + 1. A tab click first passes
 * TabBarPreStateChangeHandler, which can call StopEvent on the bar, then TabBarStateChangeHandler
 * calls ChangeViewType. ChangeViewType records the view being left and runs the base pre- and
 * post-change steps; the overrides disable the old view's sub-control and enable the new one.
 * Badge objects follow manager change events that OnInitialize subscribes to and OnDispose
 * removes. Closing depends on a flag set by a notification.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UITaskInfoTabControl : UIBaseTabBarControl
{
	/// <summary>
	/// none is 0, so tab index 0 is dailyTask, 1 is signIn, 2 is achievement and 3 is task.
	/// </summary>
	public enum ViewType
	{
		none,
		dailyTask,
		signIn,
		achievement,
		task
	}

	/// <summary>
	/// Holds the view being left so OnPreChangeView knows which sub-control to turn off; starting
	/// at none means the first switch turns nothing off.
	/// </summary>
	private UITaskInfoTabControl.ViewType mLastViewType = UITaskInfoTabControl.ViewType.none;

	public UITaskInfoTabControl.ViewType currentViewType
	{
		get;
		private set;
	}

	public GameObject closeButton;

	public UITabBar tabBar;

	public GameObject achievementTips;

	public GameObject taskTips;

	public GameObject signInTips;

	/// <summary>
	/// Set only by the AUTO_CHECK_NEWBIE_GUIDE notification and cleared again in CloseClickHandler.
	/// </summary>
	private bool autoCheckNewbieGuide;

	protected override void OnPreInitialize()
	{
		base.RegisterNotification("AUTO_CHECK_NEWBIE_GUIDE", new UINotificationHandler.NotificationDelgate(this.AutoCheckNewbieGuideHandler));
	}

	private void AutoCheckNewbieGuideHandler(object[] param)
	{
		this.autoCheckNewbieGuide = true;
	}

	protected override void OnInitialize()
	{
		// Each subscription here is removed in OnDispose; removal with a new delegate works
		// because C# delegate equality compares target and method.
		MonoSingleton<AchievementManager>.GetInstance().ChangeEvent += new BaseTaskManager<AchievementManager>.BaseTaskManagerDelegate(this.AchievementChangeHandler);
		MonoSingleton<DailyTaskManager>.GetInstance().ChangeEvent += new BaseTaskManager<DailyTaskManager>.BaseTaskManagerDelegate(this.TaskChangeHandler);
		DailySignInMgr.GetInst(1u).ChangeSignInCountEvent += new DailySignInMgr.SignInDelegate(this.MonthSignChangeHandle);
		UIEventListener.Get(this.closeButton).onClick = new UIEventListener.VoidDelegate(this.CloseClickHandler);
		// The pre-change handler runs ahead of StateChangeEvent and can call StopEvent on the bar.
		this.tabBar.PreStateChangeEvent += new UITabBar.PreStateChangeDelegate(this.TabBarPreStateChangeHandler);
		this.tabBar.StateChangeEvent += new UITabBar.StateChangeDelegate(this.TabBarStateChangeHandler);
	}

	/// <summary>
	/// Runs on each opening: refreshes the three badges and tab visibility, then chooses the
	/// starting tab.
	/// </summary>
	protected override void OnIntializeRepeat()
	{
		this.TaskChangeHandler();
		this.AchievementChangeHandler();
		this.MonthSignChangeHandle();
		this.RefreshBtnsEnable();
		// With neither level 14 nor level 16 unlocked, index 1 (signIn) is forced. The jump and
		// award flags are cleared once used, so they affect only one opening.
		if (!Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_USER_LEVEL_14, false, -1) && !Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_USER_LEVEL_16, false, -1))
		{
			this.tabBar.currentIndex = 1;
		}
		else if (CrossMarketManager.JumpAchievement)
		{
			this.tabBar.currentIndex = 2;
			CrossMarketManager.JumpAchievement = false;
		}
		else if (MonoSingleton<UIHallManager>.GetInstance().isAwardBtnClick)
		{
			this.tabBar.currentIndex = 0;
			MonoSingleton<UIHallManager>.GetInstance().isAwardBtnClick = false;
		}
		else
		{
			this.tabBar.currentIndex = 1;
		}
	}

	protected override void OnDispose()
	{
		MonoSingleton<AchievementManager>.GetInstance().ChangeEvent -= new BaseTaskManager<AchievementManager>.BaseTaskManagerDelegate(this.AchievementChangeHandler);
		MonoSingleton<DailyTaskManager>.GetInstance().ChangeEvent -= new BaseTaskManager<DailyTaskManager>.BaseTaskManagerDelegate(this.TaskChangeHandler);
		DailySignInMgr.GetInst(1u).ChangeSignInCountEvent -= new DailySignInMgr.SignInDelegate(this.MonthSignChangeHandle);
	}

	protected override void OnPostChangeView()
	{
		// A currentViewType of none matches no case and enables nothing.
		switch (this.currentViewType)
		{
		case UITaskInfoTabControl.ViewType.dailyTask:
			MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl.controlEnabled = true;
			break;
		case UITaskInfoTabControl.ViewType.signIn:
			Singleton<UIHallManagerRegister>.GetInstance().monthSignInControl.controlEnabled = true;
			Singleton<UIHallManagerRegister>.GetInstance().monthSignInControl.RefreshContent(null);
			break;
		case UITaskInfoTabControl.ViewType.achievement:
			MonoSingleton<UIHallManager>.GetInstance().hallAchievementControl.controlEnabled = true;
			break;
		case UITaskInfoTabControl.ViewType.task:
			MonoSingleton<UIHallManager>.GetInstance().taskControl.controlEnabled = true;
			break;
		}
	}

	protected override void OnPreChangeView()
	{
		switch (this.mLastViewType)
		{
		case UITaskInfoTabControl.ViewType.dailyTask:
			// Each case tests the m-prefixed field with Unity's object check before setting
			// controlEnabled through the property.
			if (MonoSingleton<UIHallManager>.GetInstance().mDailyTaskControl)
			{
				MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl.controlEnabled = false;
			}
			break;
		case UITaskInfoTabControl.ViewType.signIn:
			if (MonoSingleton<UIHallManager>.GetInstance().mMonthSignInControl)
			{
				MonoSingleton<UIHallManager>.GetInstance().monthSignInControl.controlEnabled = false;
			}
			break;
		case UITaskInfoTabControl.ViewType.achievement:
			if (MonoSingleton<UIHallManager>.GetInstance().mHallAchievementControl)
			{
				MonoSingleton<UIHallManager>.GetInstance().hallAchievementControl.controlEnabled = false;
			}
			break;
		case UITaskInfoTabControl.ViewType.task:
			if (MonoSingleton<UIHallManager>.GetInstance().mTaskControl)
			{
				MonoSingleton<UIHallManager>.GetInstance().taskControl.controlEnabled = false;
			}
			break;
		}
	}

	public void ChangeViewType(UITaskInfoTabControl.ViewType viewType)
	{
		// The previous view must be stored before currentViewType is overwritten, or
		// OnPreChangeView would disable the view being opened.
		this.mLastViewType = this.currentViewType;
		this.currentViewType = viewType;
		base.PreChangeView();
		base.PostChangeView();
	}

	private void TabBarPreStateChangeHandler(int index)
	{
		// Index 0 (dailyTask) is stopped when the daily sign tip unlock check fails.
		if (index + 1 == 1 && !Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_DAILY_SIGN_TIP, true, -1))
		{
			this.tabBar.StopEvent();
		}
		int viewTypeValue = index + 1;
		// Value 4 is the task view; when there is no task to show, a bubble tip is shown for 1.5
		// seconds and the switch is stopped.
		if (viewTypeValue == 4)
		{
			if (!MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection().IsThereTaskForShow())
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NEW_TASK_NO_TASK_FOR_SHOW"), null, 1.5f, false);
				this.tabBar.StopEvent();
			}
		}
	}

	private void TabBarStateChangeHandler()
	{
		this.ChangeViewType((UITaskInfoTabControl.ViewType)(this.tabBar.currentIndex + 1));
	}

	/// <summary>
	/// Only the daily-task and achievement sub-controls are turned off here; resetting to none
	/// makes the next ChangeViewType record none as the last view.
	/// </summary>
	protected override void OnControlDisable()
	{
		if (MonoSingleton<UIHallManager>.GetInstance().mDailyTaskControl)
		{
			MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl.controlEnabled = false;
		}
		if (MonoSingleton<UIHallManager>.GetInstance().mHallAchievementControl)
		{
			MonoSingleton<UIHallManager>.GetInstance().hallAchievementControl.controlEnabled = false;
		}
		this.currentViewType = UITaskInfoTabControl.ViewType.none;
	}

	public override void OnBack()
	{
		Debug.Log("taskinfotab onback");
		this.CloseClickHandler(null);
		MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
	}

	/// <summary>
	/// When opened by the newbie-guide notification, this returns to the hall Default view and then
	/// runs CheckNotice. Otherwise it returns to the dungeon detail view, or to the last view if
	/// that call returns false. Icons are unloaded in both cases.
	/// </summary>
	private void CloseClickHandler(GameObject go)
	{
		if (this.autoCheckNewbieGuide)
		{
			MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);
		}
		else
		{
			bool backToDungeon = MonoSingleton<UIHallManager>.GetInstance().BackToDungeonDetail();
			if (!backToDungeon)
			{
				MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
			}
		}
		MonoSingleton<UIResourcesPool>.GetInstance().UnloadIcon();
		if (this.autoCheckNewbieGuide)
		{
			MonoSingleton<UIHallManager>.GetInstance().CheckNotice();
			this.autoCheckNewbieGuide = false;
		}
	}

	public GameObject GetNewbieGuideCloseButton()
	{
		return this.closeButton;
	}

	/// <summary>
	/// Returns the index-th active tab and skips hidden ones; with checkVisible true, every tab
	/// counts. Example: tab 0 hidden and tabs 1 and 2 active gives tab 1 for index 0.
	/// </summary>
	public GameObject GetNewbieGuideTabbarGameObject(uint index, bool checkVisible = false)
	{
		if (null != this.tabBar && this.tabBar.list != null)
		{
			int count = this.tabBar.list.Count;
			int shownIndex = 0;
			for (int i = 0; i < count; i++)
			{
				GameObject tabObject = this.tabBar.list[i].gameObject;
				if ((tabObject && tabObject.activeSelf) || checkVisible)
				{
					if (shownIndex == index)
					{
						return tabObject;
					}
					shownIndex++;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The badge is shown whenever the tip count is nonzero.
	/// </summary>
	private void TaskChangeHandler()
	{
		if (MonoSingleton<DailyTaskManager>.GetInstance().GetTipCount() == 0u)
		{
			this.taskTips.SetActive(false);
		}
		else
		{
			this.taskTips.SetActive(true);
		}
	}

	private void AchievementChangeHandler()
	{
		if (MonoSingleton<AchievementManager>.GetInstance().GetTipCount() == 0u)
		{
			this.achievementTips.SetActive(false);
		}
		else
		{
			this.achievementTips.SetActive(true);
		}
	}

	public void MonthSignChangeHandle()
	{
		this.signInTips.SetActive(DailySignInMgr.GetInst(1u).CanSign());
	}

	/// <summary>
	/// Tab positions 1, 2 and 3 are shown by the level 16, 15 and 14 unlock checks; any later tab
	/// is left as it is.
	/// </summary>
	private void RefreshBtnsEnable()
	{
		int count = this.tabBar.count;
		for (int i = 0; i < count; i++)
		{
			if (this.tabBar.list != null && !(this.tabBar.list[i] == null))
			{
				switch (i + 1)
				{
				case 1:
					this.tabBar.list[i].gameObject.SetActive(Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_USER_LEVEL_16, false, -1));
					break;
				case 2:
					this.tabBar.list[i].gameObject.SetActive(Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_USER_LEVEL_15, false, -1));
					break;
				case 3:
					this.tabBar.list[i].gameObject.SetActive(Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_USER_LEVEL_14, false, -1));
					break;
				}
			}
		}
		// The grid is repositioned after the tabs are shown or hidden.
		UIGridExtended grid = this.tabBar.GetComponent(typeof(UIGridExtended)) as UIGridExtended;
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}
