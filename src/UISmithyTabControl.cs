/*
 * Drives the smithy screen. Notifications let other code attach the NPC, switch the view type or
 * play an NPC action, and button clicks either page through the equipment cache or return to the
 * None view. ChangeViewType records the previous view so BackToLastView can step back once. The
 * OnPreChangeView and OnPostChangeView overrides turn the hall manager's collection and compose
 * controls off and on to match currentViewType. RefreshEquipCacha rebuilds the cache on every
 * repeat initialize, and SetData must have set mEquipment before the arrow buttons or the
 * Decompose view read it.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyTabControl : UIBaseTabBarControl
{
	public GameObject backBtn;
	public GameObject naviPos;
	public GameObject leftNavBtn;
	public GameObject rightNavBtn;
	/// <summary>
	/// Holds one Equipment for every config row with a nonzero piece id, in config order; the left
	/// and right arrows page through it.
	/// </summary>
	private ListView<Equipment> mEquipmentPieceList = new ListView<Equipment> ();
	public UISmithyNotificationConst.ViewType currentViewType{ get; private set; }
	/// <summary>
	/// The equipment currently shown; SetData and arrow paging replace it, and the Decompose view
	/// hands it to the compose control.
	/// </summary>
	private Equipment mEquipment;
	[HideInInspector]
	public HallNpcAnimationChange npcAction;
	protected override void OnPreInitialize ()
	{
		RegisterNotification ("tabControlSetNpcGameObject", SetNpcGameObject);
		RegisterNotification ("tabControlChangeViewType", ChangeViewType);
		RegisterNotification ("tabControlPlayActionType", PlayActionType);
	}
	protected override void OnInitialize ()
	{
		base.OnInitialize ();
		if (backBtn)
		{
			UIEventListener.Get (backBtn).onClick = ButtonClickHandler;
		}
		if (leftNavBtn)
		{
			UIEventListener.Get (leftNavBtn).onClick = ButtonClickHandler;
		}
		if (rightNavBtn)
		{
			UIEventListener.Get (rightNavBtn).onClick = ButtonClickHandler;
		}
	}

	private void PlayActionType (object[] param)
	{
		// param[0] is unboxed as int and then cast to the action enum, so a box of another numeric
		// type such as long would throw InvalidCastException.
		npcAction.PlayActionType ((HallNpcAnimationChange.Action_Type)((int)param [0]));
	}

	private void SetNpcGameObject (object[] param)
	{
		SetNpcGameObject (param [0] as GameObject);
	}

	public void SetNpcGameObject (GameObject go)
	{
		// GetComponentInChildren also checks the given object itself, and the SMITHY action starts
		// playing as soon as the component is found.
		npcAction = go.transform.GetComponentInChildren<HallNpcAnimationChange> ();
		npcAction.PlayActionType (HallNpcAnimationChange.Action_Type.SMITHY);
	}

	protected override void OnIntializeRepeat ()
	{
		base.OnIntializeRepeat ();
		// The cache is rebuilt on each repeat initialize, so it follows the current equipment
		// config each time the control opens.
		RefreshEquipCacha ();
	}

	public void RefreshEquipCacha (){
		mEquipmentPieceList.Clear ();
		ListView<PkgData.EquipDetailConf> list = EquipmentDataManager.GetInstance ().GetList ();
		if (list == null) {
			return;
		}
		int _cnt = list.Count;
		for (int i = 0; i < _cnt; ++i) {
			var _cfg = list [i];
			// Rows without a piece id are skipped; each kept row becomes an Equipment with count
			// 1, keyed by the row's wID.
			if(_cfg == null || _cfg.iPieceId == 0)
				continue;
			var _equip = new Equipment ((uint)_cfg.wID, 1);
			mEquipmentPieceList.Add (_equip);
		}
	}


	public void BackToLastUIHandler (GameObject go)
	{
		ButtonClickHandler (backBtn);
	}

	void ButtonClickHandler (GameObject go)
	{
		// The screen stays locked while a click is handled, and every exit path unlocks it again.
		MonoSingleton<UICommonManager>.GetInstance ().screenLockControl.LockScreen (UIScreenLockControl.LockType.TRANSPARENT);
		// Finds the current equipment by id and steps back one, wrapping from first to last: with
		// 4 items and the current one at index 0, index 3 is shown.
		if (go == leftNavBtn) {
			int _cnt = mEquipmentPieceList.Count;
			for (int i = 0; i < _cnt; ++i) {
				if (mEquipment.id == mEquipmentPieceList [i].id) {
					if (i == 0) {
						SetData (mEquipmentPieceList [_cnt - 1]);
						MonoSingleton<UICommonManager>.GetInstance ().screenLockControl.UnlockScreen();
						// Refreshes the view without changing currentViewType, so the Decompose
						// view re-sends the newly set mEquipment to the compose control.
						OnPostChangeView ();
						return;
					}
					SetData (mEquipmentPieceList [i - 1]);
					MonoSingleton<UICommonManager>.GetInstance ().screenLockControl.UnlockScreen();
					OnPostChangeView ();
					return;
				}
			}
		} else if (go == rightNavBtn) {
			int _cnt2 = mEquipmentPieceList.Count;
			for (int i = 0; i < _cnt2; ++i) {
				if (mEquipment.id == mEquipmentPieceList [i].id) {
					// Wraps from last to first: with 4 items and the current one at index 3, index
					// 0 is shown.
					if (i == _cnt2 - 1) {
						SetData (mEquipmentPieceList [0]);
						MonoSingleton<UICommonManager>.GetInstance ().screenLockControl.UnlockScreen();
						OnPostChangeView ();
						return;
					}
					SetData (mEquipmentPieceList [i + 1]);
					MonoSingleton<UICommonManager>.GetInstance ().screenLockControl.UnlockScreen();
					OnPostChangeView ();
					return;
				}
			}
		}
		else if (go == backBtn) {
			// Allows the hall notification panels to show again, then returns to the None view.
			MonoSingleton<HallNtfPanelSquence>.GetInstance().IsAllowToShow = true;
			ChangeViewType(UISmithyNotificationConst.ViewType.None);
		}
		// Reached after the back branch, or when the current equipment is not found in the cache,
		// so the lock is released here as well.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
	}

	private void ChangeViewType (object[] param)
	{
		ChangeViewType ((UISmithyNotificationConst.ViewType)((int)param [0]));
	}
	private UISmithyNotificationConst.ViewType mLastViewType;
	public void ChangeViewType (UISmithyNotificationConst.ViewType viewType)
	{
		// PreChangeView runs while currentViewType still holds the old view; that old value is
		// then kept in mLastViewType for BackToLastView.
		PreChangeView ();
		mLastViewType = currentViewType;
		currentViewType = viewType;
		PostChangeView ();
	}

	protected override void OnPreChangeView ()
	{
		// Reads currentViewType, which ChangeViewType updates only after PreChangeView, so a call
		// made from there sees the view being left and turns off that view's hall control.
		switch (currentViewType)
		{
		case UISmithyNotificationConst.ViewType.None:
			// The field mSmithyCollectionControl is tested before the property
			// smithyCollectionControl is used.
			if(MonoSingleton<UIHallManager>.GetInstance().mSmithyCollectionControl)
				MonoSingleton<UIHallManager>.GetInstance().smithyCollectionControl.controlEnabled = false;
			break;
		//decompose
		case UISmithyNotificationConst.ViewType.Decompose:
			if(MonoSingleton<UIHallManager>.GetInstance().mSmithyComposeControl)
				MonoSingleton<UIHallManager>.GetInstance().smithyComposeControl.controlEnabled = false;
			break;
		}
	}

	protected override void OnControlDisable ()
	{
		if (MonoSingleton<UIHallManager>.GetInstance ().mSmithyComposeControl) 
		{
			MonoSingleton<UIHallManager>.GetInstance ().smithyComposeControl.controlEnabled = false;
		}
		if (MonoSingleton<UIHallManager>.GetInstance ().mSmithyCollectionControl) 
		{
			MonoSingleton<UIHallManager>.GetInstance ().smithyCollectionControl.controlEnabled = false;
		}
		// When the control is disabled, the NPC returns to its BASE action.
		npcAction.PlayActionType (HallNpcAnimationChange.Action_Type.BASE, true);
	}

	protected override void OnPostChangeView ()
	{
		// Both buttons are shown first; the None case then hides them again, so the root smithy
		// view has no back or navigation buttons.
		if (null != backBtn) 
		{
			backBtn.SetActive (true);
		}
		if (null != naviPos) 
		{
			naviPos.SetActive (true);
		}
		switch (currentViewType)
		{
		case UISmithyNotificationConst.ViewType.None:
			if (null != naviPos) 
			{
				naviPos.SetActive (false);
			}
			if (null != backBtn) 
			{
				backBtn.SetActive (false);
			}
			MonoSingleton<UIHallManager>.GetInstance().smithyCollectionControl.controlEnabled = true;
			break;
		case UISmithyNotificationConst.ViewType.CommonHandWork:
			break;
		case UISmithyNotificationConst.ViewType.MasterHandWork:
			break;
		case UISmithyNotificationConst.ViewType.Decompose:
			MonoSingleton<UIHallManager>.GetInstance().smithyComposeControl.controlEnabled = true;
			// The compose control is refreshed with the current mEquipment through the register
			// singleton.
			Singleton<UIHallManagerRegister>.GetInstance().smithyComposeControl.Refresh(mEquipment);
			break;
		}
	}
	public void BackToLastView ()
	{
		// Only one previous view is kept: after going from A to B, BackToLastView shows A, and
		// calling it again shows B.
		ChangeViewType (mLastViewType);		
	}

	public void SetData (Equipment equipment)
	{
		mEquipment = equipment;
	}

	public bool isCurrentDecomposeEnable ()
	{
		// Returns true only when the equipment and its config data both exist and iCanBeDecompose
		// is nonzero.
		if (mEquipment != null && mEquipment.data != null) 
		{
			if (mEquipment.data.iCanBeDecompose != 0) 
			{
				return true;
			} 
		} 
		return false;
	}

	public override void OnBack ()
	{
		Debug.Log ("activity onback");
		// Passes no button, so when all three button fields are set no branch matches and the call
		// only locks and then unlocks the screen; CloseWindowFlag is then incremented.
		ButtonClickHandler (null);
		MonoSingleton<Boot>.GetInstance ().CloseWindowFlag++;
	}
}
