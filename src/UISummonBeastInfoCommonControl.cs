/*
 * Drives the shared part of the summon beast info screen: a list of every summon beast type, a
 * two-tab bar, left and right buttons that step through the list, and the 3D model shown at the
 * hall's summon beast position. OnPreInitialize builds the list and the tabs, and OnInitialize
 * wires the events and picks the starting index. The buttons, tab changes and notifications all
 * lead into ChangeSummonBeastHandle, which hands the selected beast to the info tab control.
 * RefreshModel swaps the model and keeps the playing action in mSummonBeastInfo, which the pause,
 * play, stop, clear and dispose paths share. A static guide ID, when nonzero, overrides the next
 * selection once.
 */
using Assets.Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISummonBeastInfoCommonControl : UIBaseInfoCommonControl
{
	/// <summary>
	/// Remembers what the model slot holds: the action playing on the loaded mesh, and the ID of
	/// the beast it was loaded for, which is zero when the slot was cleared.
	/// </summary>
	public class SummonBeastInfo
	{
		public AGE.Action lastAction;

		public uint lastSummonBeastID;
	}

	/// <summary>
	/// The two tab items in the order they were added: index 0 is the property tab and index 1 is
	/// the rob tab, which RefreshModel hides or shows.
	/// </summary>
	private ListView<UITabBarItem> mItemMap;

	/// <summary>
	/// Holds one entry per type in the data manager's type list, in that order. Unowned types get a
	/// placeholder built with SummonBeast(typeID, 1), so an index here matches a position in the
	/// type list.
	/// </summary>
	private ListView<SummonBeast> mSummonBeastList;

	public UIEventListener rightBtn;

	public UIEventListener leftBtn;

	/// <summary>
	/// Index into mSummonBeastList of the selected beast; RefreshTips also uses it to index the
	/// strengthen-enable array.
	/// </summary>
	private int _curSunmmonBeastIndex;

	private UISummonBeastInfoCommonControl.SummonBeastInfo mSummonBeastInfo;

	/// <summary>
	/// Handle of the NPC talk bubble shown by AddTalk; zero means no bubble is up.
	/// </summary>
	private uint talkInstanceID;

	/// <summary>
	/// SetTabIndexNtf and SetTabIndex read this and then reset it to zero, so it applies to one
	/// selection only.
	/// </summary>
	public static uint newbieGuideSelectedID;

	public int curSunmmonBeastIndex
	{
		get
		{
			return this._curSunmmonBeastIndex;
		}
		set
		{
			this._curSunmmonBeastIndex = value;
		}
	}

	/// <summary>
	/// Returns zero when the tab bar is not built, which callers cannot tell apart from the first
	/// tab being selected.
	/// </summary>
	public int tabBarIndex
	{
		get
		{
			if (this.mUICommonTabBar == null || this.mUICommonTabBar.tabBar == null)
			{
				return 0;
			}
			return this.mUICommonTabBar.tabBar.currentIndex;
		}
	}

	/// <summary>The tab at that index, for the guide (null when there is none).</summary>
	public GameObject GetNewbieGuideTabbarGameObject(uint index)
	{
		if (this.mUICommonTabBar == null || this.mUICommonTabBar.tabBar == null || this.mUICommonTabBar.tabBar.list == null
			|| index >= this.mUICommonTabBar.tabBar.list.Count || this.mUICommonTabBar.tabBar.list[(int)index] == null)
		{
			return null;
		}
		return this.mUICommonTabBar.tabBar.list[(int)index].gameObject;
	}

	/// <summary>
	/// Records the currently summoned beast's ID as the last one shown, so the first RefreshModel
	/// for that beast replays the existing mesh instead of reloading it.
	/// </summary>
	protected override void OnPreInitialize()
	{
		base.RegisterNotification("infoCommonControlClearModal", new UINotificationHandler.NotificationDelgate(this.ClearModel));
		base.RegisterNotification("infoCommonControlSetTabIndex", new UINotificationHandler.NotificationDelgate(this.SetTabIndexNtf));
		base.RegisterNotification("infoCommonControlRefreshModal", new UINotificationHandler.NotificationDelgate(this.RefreshModel));
		this.mSummonBeastInfo = new UISummonBeastInfoCommonControl.SummonBeastInfo();
		this.mSummonBeastInfo.lastSummonBeastID = MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId();
		this.mItemMap = new ListView<UITabBarItem>();
		List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
		// With no type list, neither the beast list nor the tab bar is created.
		if (typeList == null)
		{
			return;
		}
		this.mSummonBeastList = new ListView<SummonBeast>();
		int count = typeList.Count;
		for (int i = 0; i < count; i++)
		{
			uint typeID = typeList[i];
			// The owned instance is kept when there is one, so the list carries the player's real
			// data.
			SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(typeID);
			if (summonBeast != null)
			{
				this.mSummonBeastList.Add(summonBeast);
			}
			else
			{
				summonBeast = new SummonBeast(typeID, 1);
				this.mSummonBeastList.Add(summonBeast);
			}
		}
		this.mUICommonTabBar = UITools.Instantiate(UISummonBeastInfoCommonControl.commonTabBarPrefabPath, base.transform, true, true, true).GetComponent<UICommonTabBar>();
		count = this.mSummonBeastList.Count;
		// Both tabs are added here, and the mItemMap indexes rely on this order.
		this.mItemMap.Add(this.mUICommonTabBar.AddItem(Localization.instance.Get("PROPERTY_TEXT"), true));
		this.mItemMap.Add(this.mUICommonTabBar.AddItem(Localization.instance.Get("ROB_TEXT"), true));
		this.mUICommonTabBar.Reposition();
	}

	/// <summary>
	/// Moves to the next beast whose ID, taken as index plus one, IsDisplay reports as shown. For
	/// example, from index 2 in a five-entry list it tries IDs 4 and 5, then wraps to IDs 1 and 2.
	/// If none is found, the index stays put and the current beast is reselected.
	/// </summary>
	private void RightClickHandle(GameObject go)
	{
		bool found = false;
		for (int i = this.curSunmmonBeastIndex + 1; i < this.mSummonBeastList.Count; i++)
		{
			if (MonoSingleton<SummonBeastManager>.GetInstance().IsDisplay((uint)(i + 1)))
			{
				this.curSunmmonBeastIndex = i;
				found = true;
				break;
			}
		}
		// On wrap-around the first displayed index from the start wins.
		if (!found)
		{
			for (int j = 0; j < this.curSunmmonBeastIndex; j++)
			{
				if (MonoSingleton<SummonBeastManager>.GetInstance().IsDisplay((uint)(j + 1)))
				{
					this.curSunmmonBeastIndex = j;
					break;
				}
			}
		}
		this.ChangeSummonBeastHandle();
	}

	/// <summary>
	/// Mirrors RightClickHandle: it steps to the previous displayed entry, then wraps to the end of
	/// the list.
	/// </summary>
	private void LeftClickHandle(GameObject go)
	{
		bool found = false;
		for (int i = this.curSunmmonBeastIndex - 1; i >= 0; i--)
		{
			if (MonoSingleton<SummonBeastManager>.GetInstance().IsDisplay((uint)(i + 1)))
			{
				this.curSunmmonBeastIndex = i;
				found = true;
				break;
			}
		}
		if (!found)
		{
			// Keeps the highest displayed index above the current one, i.e. the last one in the
			// list.
			for (int j = this.mSummonBeastList.Count - 1; j > this.curSunmmonBeastIndex; j--)
			{
				if (MonoSingleton<SummonBeastManager>.GetInstance().IsDisplay((uint)(j + 1)))
				{
					this.curSunmmonBeastIndex = j;
					break;
				}
			}
		}
		this.ChangeSummonBeastHandle();
	}

	protected override void OnInitialize()
	{
		if (this.mUICommonTabBar != null && this.mUICommonTabBar.tabBar != null)
		{
			this.mUICommonTabBar.tabBar.StateChangeEvent += new UITabBar.StateChangeDelegate(this.TabBarChangeHandler);
			this.mUICommonTabBar.tabBar.PreStateChangeEvent += new UITabBar.PreStateChangeDelegate(this.TabBarPreChangeHandler);
		}
		this.curSunmmonBeastIndex = 0;
		// Scans downward without breaking, so the lowest matching index above zero wins. Index 0
		// is never compared, but it is already the default. With IDs [A, B, C] and B summoned, the
		// index becomes 1.
		for (int i = this.mSummonBeastList.Count - 1; i > this.curSunmmonBeastIndex; i--)
		{
			if (this.mSummonBeastList[i].summonBeastId == MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId())
			{
				this.curSunmmonBeastIndex = i;
			}
		}
		this.rightBtn.onClick = new UIEventListener.VoidDelegate(this.RightClickHandle);
		this.leftBtn.onClick = new UIEventListener.VoidDelegate(this.LeftClickHandle);
	}

	protected override void OnIntializeRepeat()
	{
	}

	/// <summary>
	/// Runs before a tab switch. A locked tab shows a 1.5 second tip, and StopEvent cancels the
	/// switch.
	/// </summary>
	private void TabBarPreChangeHandler(int index)
	{
		if (this.mUICommonTabBar.tabBar != null && this.mUICommonTabBar.tabBar.list != null && this.mUICommonTabBar.tabBar.list[index].isLock)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpenPleaseWait"), null, 1.5f, false);
			this.mUICommonTabBar.tabBar.StopEvent();
		}
	}

	/// <summary>
	/// Returning to the property tab reselects the current beast, while the rob tab only switches
	/// the strengthen control to grab mode. Any other index does nothing.
	/// </summary>
	private void TabBarChangeHandler()
	{
		if (this.mUICommonTabBar.tabBar != null && this.mUICommonTabBar.tabBar.currentIndex == 0)
		{
			this.ChangeSummonBeastHandle();
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.ChangeToGrab(false);
		}
		else if (this.mUICommonTabBar.tabBar != null && this.mUICommonTabBar.tabBar.currentIndex == 1)
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.ChangeToGrab(true);
		}
	}

	/// <summary>
	/// Prefers the player's owned instance over the list entry, which may be a placeholder. It then
	/// refreshes the NPC tip marker with the current tab's tip state.
	/// </summary>
	private void ChangeSummonBeastHandle()
	{
		SummonBeast summonBeast = this.mSummonBeastList[this.curSunmmonBeastIndex];
		if (summonBeast == null)
		{
			return;
		}
		SummonBeast ownedSummonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(summonBeast.summonBeastId);
		if (ownedSummonBeast != null)
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoTabControl.ChoseSummonBeast(ownedSummonBeast);
		}
		else
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoTabControl.ChoseSummonBeast(summonBeast);
		}
		if (this.mUICommonTabBar.tabBar != null && this.mUICommonTabBar.tabBar.currentItem != null && MonoSingleton<UIHallManager>.GetInstance().hallScene != null)
		{
			MonoSingleton<UIHallManager>.GetInstance().hallScene.RefreshNPCTips(this.mUICommonTabBar.tabBar.currentItem.GetTipsShow(), "summon");
		}
	}

	/// <summary>
	/// Expects the first parameter to be a SummonBeast; anything else becomes null and clears the
	/// model.
	/// </summary>
	private void RefreshModel(object[] param)
	{
		this.RefreshModel(param[0] as SummonBeast);
	}

	/// <summary>
	/// Shows the rob tab only when the strengthening unlock is met and the beast is owned;
	/// otherwise it forces the property tab and hides the rob tab. A null beast leaves the tabs
	/// unchanged.
	/// </summary>
	public void RefreshModel(SummonBeast summonBeast)
	{
		if (summonBeast != null)
		{
			if (Singleton<UnlockDataManager>.GetInstance().CheckUnlock(PkgCS.UNLOCK_ID_MACRO.UNLOCK_SHENSHOUQIANGHUA, false, -1) && MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId))
			{
				this.mItemMap[1].gameObject.SetActive(true);
			}
			else if (this.mUICommonTabBar.tabBar != null)
			{
				this.mUICommonTabBar.tabBar.SetCurrentIndex(0, false);
				Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.ChangeToGrab(false);
				this.mItemMap[1].gameObject.SetActive(false);
			}
		}
		// In a dynamic hall the model is handled only in hall type C; other hall types stop after
		// the tab update.
		if (MonoSingleton<Boot>.GetInstance().dynamicHall && MonoSingleton<UIHallManager>.GetInstance().hallScene.currentHallType != HallScene.HallType.C)
		{
			return;
		}
		// The previous action is stopped, its cached resources are unloaded and the action is
		// removed before any new model loads, so old assets do not linger in the loader.
		if (this.mSummonBeastInfo != null && this.mSummonBeastInfo.lastAction != null)
		{
			AGE.ActionManager.Instance.StopAction(this.mSummonBeastInfo.lastAction);
			List<string> list = new List<string>();
			Dictionary<string, bool> associatedResources = this.mSummonBeastInfo.lastAction.GetAssociatedResources();
			if (associatedResources != null)
			{
				Dictionary<string, bool>.Enumerator enumerator = associatedResources.GetEnumerator();
				ActionAssetLoader actionAssetLoader = AGE.ActionManager.Instance.ResLoader as ActionAssetLoader;
				while (actionAssetLoader != null && enumerator.MoveNext())
				{
					actionAssetLoader.UnloadCachedResource(enumerator.Current.Key);
				}
			}
			AGE.ActionManager.Instance.RemoveActionAndResource(this.mSummonBeastInfo.lastAction.actionName);
			this.mSummonBeastInfo.lastAction = null;
		}
		Transform summonBeastPosition = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition;
		if (summonBeastPosition == null)
		{
			return;
		}
		// If the beast is the same as last time and its mesh is still present, the mesh is kept
		// and only its idle action restarts. This return also skips RefreshTips.
		if (summonBeast != null && this.mSummonBeastInfo != null && summonBeast.summonBeastId == this.mSummonBeastInfo.lastSummonBeastID && summonBeastPosition.childCount != 0)
		{
			MonoSingleton<SummonBeastManager>.GetInstance().SummonBeastPlayIdle(summonBeastPosition.GetChild(0), new SummonBeastManager.SummonBeastMeshCreated(this.SummonBeastMeshCreated));
			return;
		}
		else if (summonBeast == null)
		{
			// Zero marks the slot as empty, so the next call with any beast takes the load path.
			if (this.mSummonBeastInfo != null)
			{
				this.mSummonBeastInfo.lastSummonBeastID = 0u;
			}
			if (summonBeastPosition.childCount != 0)
			{
				UnityEngine.Object.Destroy(summonBeastPosition.GetChild(0).gameObject);
			}
		}
		else
		{
			// Object.Destroy takes effect at the end of the frame, so the children stay in place
			// while this loop reads them by index.
			for (int i = 0; i < summonBeastPosition.childCount; i++)
			{
				UnityEngine.Object.Destroy(summonBeastPosition.GetChild(i).gameObject);
			}
			// The load completes through SummonBeastMeshCreated, which stores the new action.
			MonoSingleton<SummonBeastManager>.GetInstance().LoadSummonBeastMesh(summonBeast, summonBeastPosition, new SummonBeastManager.SummonBeastMeshCreated(this.SummonBeastMeshCreated), summonBeast, false);
			if (this.mSummonBeastInfo != null)
			{
				this.mSummonBeastInfo.lastSummonBeastID = summonBeast.summonBeastId;
			}
			// Passing null only removes an existing talk bubble; no new one is shown.
			this.AddTalk(null);
		}
		this.RefreshTips(false);
	}

	/// <summary>
	/// Storing the action lets pause, play, stop and the next RefreshModel reach it.
	/// </summary>
	private void SummonBeastMeshCreated(AGE.Action action)
	{
		this.mSummonBeastInfo.lastAction = action;
	}

	public void ClearModel(object[] param)
	{
		if (this.mSummonBeastInfo.lastAction != null)
		{
			AGE.ActionManager.Instance.StopAction(this.mSummonBeastInfo.lastAction);
			this.mSummonBeastInfo.lastAction = null;
		}
		Transform summonBeastPosition = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition;
		if (summonBeastPosition != null && summonBeastPosition.childCount != 0)
		{
			Transform child = summonBeastPosition.GetChild(0);
			if (child != null)
			{
				// Detaching first removes the child from summonBeastPosition at once, so
				// childCount drops before the deferred Destroy runs.
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	public void PauseAction()
	{
		if (this.mSummonBeastInfo.lastAction != null)
		{
			this.mSummonBeastInfo.lastAction.Pause();
		}
	}

	public void PlayAction()
	{
		if (this.mSummonBeastInfo.lastAction != null)
		{
			this.mSummonBeastInfo.lastAction.Play();
		}
	}

	public void StopAction()
	{
		if (this.mSummonBeastInfo.lastAction != null)
		{
			AGE.ActionManager.Instance.StopAction(this.mSummonBeastInfo.lastAction);
			this.mSummonBeastInfo.lastAction = null;
		}
	}

	/// <summary>
	/// Removes any bubble shown before. It then shows the beast's talk at the hall's talk position
	/// when the beast's data has a nonzero talk ID, and keeps the returned handle for the next
	/// removal.
	/// </summary>
	private void AddTalk(SummonBeast summonBeast)
	{
		if (this.talkInstanceID != 0u)
		{
			MonoSingleton<UIHallManager>.GetInstance().npcTalkControl.RemoveTalk(this.talkInstanceID);
			this.talkInstanceID = 0u;
		}
		if (summonBeast != null && summonBeast.data != null)
		{
			uint dwTalkID = summonBeast.data.dwTalkID;
			if (dwTalkID != 0u)
			{
				Camera uiCamera = MonoSingleton<UIHallManager>.GetInstance().uiCamera;
				Transform summonBeastTalkPosition = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastTalkPosition;
				Camera main = Camera.main;
				this.talkInstanceID = MonoSingleton<UIHallManager>.GetInstance().npcTalkControl.ShowTalk(summonBeastTalkPosition, dwTalkID, uiCamera, main, Vector3.zero, true, false, null, true);
			}
		}
	}

	/// <summary>
	/// A guide ID wins over the notification's parameter, and an unowned guide beast gets a
	/// placeholder. The static is cleared only after SetTabIndex, which reads it too.
	/// </summary>
	private void SetTabIndexNtf(object[] param)
	{
		SummonBeast summonBeast = null;
		if (UISummonBeastInfoCommonControl.newbieGuideSelectedID != 0u)
		{
			summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(UISummonBeastInfoCommonControl.newbieGuideSelectedID);
			if (summonBeast == null)
			{
				summonBeast = new SummonBeast(UISummonBeastInfoCommonControl.newbieGuideSelectedID, 1);
			}
		}
		if (summonBeast == null && param != null && param.Length > 0)
		{
			summonBeast = (param[0] as SummonBeast);
		}
		this.SetTabIndex(summonBeast);
		UISummonBeastInfoCommonControl.newbieGuideSelectedID = 0u;
	}

	/// <summary>
	/// Always forces the property tab. A null beast selects index 0; otherwise the entry matching
	/// the beast's ID, or the guide ID when one is set, is selected. With no match, the index and
	/// the view stay as they were.
	/// </summary>
	public void SetTabIndex(SummonBeast summonBeast)
	{
		if (this.mUICommonTabBar.tabBar != null)
		{
			this.mUICommonTabBar.tabBar.SetCurrentIndex(0, false);
		}
		if (summonBeast == null)
		{
			this.curSunmmonBeastIndex = 0;
			this.ChangeSummonBeastHandle();
			return;
		}
		uint targetID = summonBeast.summonBeastId;
		if (UISummonBeastInfoCommonControl.newbieGuideSelectedID != 0u)
		{
			targetID = UISummonBeastInfoCommonControl.newbieGuideSelectedID;
		}
		for (int i = 0; i < this.mSummonBeastList.Count; i++)
		{
			if (this.mSummonBeastList[i].summonBeastId == targetID)
			{
				this.curSunmmonBeastIndex = i;
				if (this.curSunmmonBeastIndex > this.mSummonBeastList.Count - 1)
				{
					this.curSunmmonBeastIndex = this.mSummonBeastList.Count - 1;
				}
				if (this.curSunmmonBeastIndex < 0)
				{
					this.curSunmmonBeastIndex = 0;
				}
				this.ChangeSummonBeastHandle();
				if (null != this.mUICommonTabBar.tabBar && this.mUICommonTabBar.tabBar.currentItem != null && MonoSingleton<UIHallManager>.GetInstance().hallScene != null)
				{
					MonoSingleton<UIHallManager>.GetInstance().hallScene.RefreshNPCTips(this.mUICommonTabBar.tabBar.currentItem.GetTipsShow(), "summon");
				}
				break;
			}
		}
	}

	/// <summary>
	/// While the control is enabled, the strengthen tip condition calls back into RefreshTips.
	/// </summary>
	protected override void OnControlEnable()
	{
		Singleton<TipsManager>.GetInstance().RegisterTipsItem(TipsConditionType.TCT_SUMMONBEAST_STRENTHEN, new TipsManager.RefreshTips(this.RefreshTips), new TipsManager.CheckTipsCondition(MonoSingleton<SummonBeastManager>.GetInstance().CheckSummonBeastStrenthenEnable), true);
	}

	protected override void OnControlDisable()
	{
		// If the shown beast is not owned, such as a previewed placeholder or an emptied slot, the
		// model returns to the current summon beast before the control hides.
		if (MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(this.mSummonBeastInfo.lastSummonBeastID) == null)
		{
			this.RefreshModel(MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeast());
		}
		Singleton<TipsManager>.GetInstance().UnRegisterTipsItem(TipsConditionType.TCT_SUMMONBEAST_STRENTHEN, new TipsManager.RefreshTips(this.RefreshTips));
		Singleton<TipsManager>.GetInstance().TriggerConditionContainer(TipsConditionType.TCT_SUMMONBEAST, false);
	}

	/// <summary>
	/// Sets the property tab's tip marker from the strengthen-enable flag at the selected index.
	/// The bounds checks leave the marker unchanged when the array is shorter than that index.
	/// </summary>
	public void RefreshTips(bool result)
	{
		bool[] summonBeastStrenthenEnable = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeastStrenthenEnable();
		if (summonBeastStrenthenEnable != null && this.curSunmmonBeastIndex < summonBeastStrenthenEnable.Length && this.curSunmmonBeastIndex >= 0 && this.mItemMap.Count > 0)
		{
			this.mItemMap[0].RefreshTips(summonBeastStrenthenEnable[this.curSunmmonBeastIndex]);
		}
	}

	/// <summary>
	/// Stops the action and destroys the displayed mesh, like ClearModel but without detaching it
	/// first.
	/// </summary>
	protected override void OnDispose()
	{
		if (this.mSummonBeastInfo.lastAction != null)
		{
			AGE.ActionManager.Instance.StopAction(this.mSummonBeastInfo.lastAction);
			this.mSummonBeastInfo.lastAction = null;
		}
		Transform summonBeastPosition = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition;
		if (summonBeastPosition != null && summonBeastPosition.childCount != 0)
		{
			UnityEngine.Object.Destroy(summonBeastPosition.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Returns the tab bar entry at the index of the first type the player can afford and has
	/// materials for, or null when the tab bar has no entry at that index.
	/// </summary>
	public GameObject GetNewbieGuideCombineEnableTabbarGameObject()
	{
		List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
		if (typeList == null)
		{
			return null;
		}
		uint money = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
		int count = typeList.Count;
		// Stops at the first type with enough materials and money, even when the tab bar has no
		// entry at that index. For example, with types [10, 11], 500 money, type 10 short of
		// materials and type 11 costing 300, the result is tab entry 1.
		for (int i = 0; i < count; i++)
		{
			uint typeID = typeList[i];
			if (Singleton<SummonBeastDataManager>.GetInstance().CheckSummonBeastMaterialEnough(typeID, 1u))
			{
				uint summonBeastCostMoney = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastCostMoney(typeID, 1u);
				if (money >= summonBeastCostMoney)
				{
					if (this.mUICommonTabBar.tabBar != null && this.mUICommonTabBar.tabBar.list != null && i < this.mUICommonTabBar.tabBar.list.Count)
					{
						return this.mUICommonTabBar.tabBar.list[i].gameObject;
					}
					return null;
				}
			}
		}
		return null;
	}
}
