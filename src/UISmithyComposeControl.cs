/*
 * Runs equipment composition from fragments. Refresh stores the chosen equipment in mEquipment and
 * passes it to the info panel and the left side; the left side's compose button raises
 * ComposeEvent into ConfirmComposeHandler. That handler checks the backpack for enough pieces,
 * locks the screen and sends the compose request. ResponseCompose unlocks the screen and, on
 * success, keeps the returned equipment in mAward and plays the NPC effect. When the effect ends,
 * EffectCompleteHandler calls ComposeComplete, which adds mAward to the backpack, removes the
 * spent pieces, refreshes and raises EffectCompleteEvent.
 */
using System;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UISmithyComposeControl : UIBaseControl
{
	public delegate void SmithyComposeDelegate();

	/// <summary>
	/// Raised at the end of ComposeComplete, after the backpack already holds the new equipment and
	/// no longer holds the spent pieces.
	/// </summary>
	public event SmithyComposeDelegate EffectCompleteEvent;

	public UISmithyComposeInfo composeInfo;

	public UISmithyComposeLeftSide leftSideInfo;

	private Character mCharacter;

	private Equipment mEquipment;

	/// <summary>
	/// Equipment info returned by the server; it is held from a successful response until
	/// ComposeComplete adds it to the backpack and clears it.
	/// </summary>
	private Item mAward;

	protected override void OnPreInitialize()
	{
		// The notification arrives with an object array, so it goes to the private
		// Refresh(object[]) overload.
		base.RegisterNotification("composeControlRefresh", Refresh);
	}

	protected override void OnInitialize()
	{
		composeInfo.Initialize();
		leftSideInfo.Initialize();
		leftSideInfo.ComposeEvent += ConfirmComposeHandler;
		// EffectCompleteHandler is reached both from this event and from the NPC action callback
		// in ShowEffect.
		leftSideInfo.EffectEvent += EffectCompleteHandler;
		leftSideInfo.AwardEvent += MaterialListAwardHandler;
	}

	protected override void OnControlEnable()
	{
		// Removal on disable works with a new delegate instance because delegate equality compares
		// target and method.
		MonoSingleton<UIHallManager>.GetInstance().closeFusionCommonEvent += new UIHallManager.UIHallManagerEvent(Refresh);
	}

	protected override void OnControlDisable()
	{
		MonoSingleton<UIHallManager>.GetInstance().closeFusionCommonEvent -= new UIHallManager.UIHallManagerEvent(Refresh);
	}

	public override void Refresh()
	{
		Refresh(mEquipment);
	}

	/// <summary>
	/// A null array re-shows the stored equipment. A one-element array is cast to Equipment, and a
	/// non-Equipment element becomes null, which also falls back to mEquipment. Any other length
	/// does nothing.
	/// </summary>
	private void Refresh(object[] paramm)
	{
		if (paramm == null && mEquipment != null)
		{
			Refresh(mEquipment);
		}
		else if (paramm != null && paramm.Length == 1)
		{
			Refresh(paramm[0] as Equipment);
		}
	}

	public void Refresh(Equipment equipment)
	{
		// A null argument keeps the previous selection, so the parameterless Refresh can redraw
		// without knowing the equipment.
		if (equipment != null)
		{
			mEquipment = equipment;
		}
		if (mEquipment == null)
		{
			return;
		}
		MonoSingleton<HallNtfPanelSquence>.GetInstance().IsAllowToShow = false;
		// The character is always cleared, so both child views are drawn without an owning
		// character.
		mCharacter = null;
		composeInfo.RefreshContent(mCharacter, mEquipment);
		leftSideInfo.RefreshContent(mCharacter, mEquipment);
	}

	private void ConfirmComposeHandler(UISmithyComposeBagItem item)
	{
		Equipment equipment = mEquipment;
		if (equipment == null)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NoSelectThings"));
			return;
		}
		if (equipment.pieceNum <= 0)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("EquipmentCanNotCompose"));
			return;
		}
		// Pieces can sit in several stacks, so every matching stack is added up. For example, with
		// pieceNum 30 and stacks of 20 and 15, the total is 35 and the request goes out.
		uint ownedPieces = 0u;
		ListView<BaseGoods> items = MonoSingleton<BackpackManager>.GetInstance().GetListCopy(BaseGoods.GoodsType.ITEM);
		if (items != null)
		{
			for (int i = 0; i < items.Count; i++)
			{
				BaseItem baseItem = items[i] as BaseItem;
				if (baseItem != null && baseItem.id == equipment.pieceId)
				{
					ownedPieces += baseItem.num;
				}
			}
		}
		if (ownedPieces < equipment.pieceNum)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FragmentShortagePleaseCollect"));
			return;
		}
		// The lock is released at the top of ResponseCompose, whatever the outcome.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, "ComposeEquipTips");
		CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_COMPOSE_EQUIP_REQ);
		CSComposeEquipReq req = msg.stBody.stCSComposeEquipReq;
		if (req != null)
		{
			req.dwItemID = equipment.id;
			MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseCompose);
		}
	}

	private void ResponseCompose(CSMsgResult result, CSPKG msg)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		// Only a successful result with command id 731 is treated as a compose response; anything
		// else shows the generic failure message.
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 731)
		{
			CSComposeEquipRes res = msg.stBody.stCSComposeEquipRes;
			if (res == null)
			{
				return;
			}
			ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
			// A result of 0 starts the effect; 10019, -4, -6 and 10900 each map to their own lock
			// or message key, and every other code shows the generic failure.
			if (res.iResult == 0)
			{
				ssLogger.Log("ResponseCompose");
				mAward = res.stComposedEquipInfo;
				ShowEffect();
			}
			else if (res.iResult == 10019)
			{
				Singleton<UnlockDataManager>.GetInstance().ShowLockMsg(UNLOCK_ID_MACRO.UNLOCK_ID_TEAMNUM_CTRL);
			}
			else if (res.iResult == -4)
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FragmentShortage"));
			}
			else if (res.iResult == -6)
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentNumReachTop"));
			}
			else if (res.iResult == 10900)
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DungeonDeny"));
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentComposeFail"));
			}
		}
		else
		{
			ssLogger.LogError(string.Format("Network error, code:{0}", result));
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentComposeFail"));
		}
	}

	private void ShowEffect()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
		// The screen stays locked during the animation; EffectCompleteHandler is passed as the
		// completion callback and unlocks it.
		Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.ACTION_FUSION4_STRENGTH, false, EffectCompleteHandler, composeInfo.item);
	}

	private void ComposeComplete()
	{
		// The award is added before mAward is cleared, and the returned backpack entry is what the
		// smithy tab is given.
		Equipment equip = MonoSingleton<BackpackManager>.GetInstance().AddEquipment(mAward);
		mAward = null;
		Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.SetData(equip);
		// Exactly pieceNum pieces of pieceId are removed, matching the amount checked before the
		// request.
		MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)mEquipment.pieceId, (uint)mEquipment.pieceNum);
		// Redrawing re-reads the backpack, so the counts and the compose button show the spent
		// pieces.
		Refresh(mEquipment);
		MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.Event23);
		Singleton<TipsManager>.GetInstance().TriggerConditionContainer(TipsConditionType.Fusion_Container, false);
		if (this.EffectCompleteEvent != null)
		{
			this.EffectCompleteEvent.Invoke();
		}
	}

	private void MaterialListAwardHandler()
	{
	}

	private void EffectCompleteHandler()
	{
		// Drops any scheduler timer registered with this handler, so it is not called again
		// through the timer.
		MonoSingleton<Scheduler>.GetInstance().RemoveTimer(EffectCompleteHandler);
		Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.ACTION_LOBBY);
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		ComposeComplete();
	}

	public GameObject GetNewbieGuideConfirmGameObject()
	{
		if (null != leftSideInfo)
		{
			// Gives the newbie guide the compose button to point at; this is null when
			// leftSideInfo is unassigned.
			return leftSideInfo.composeButton;
		}
		return null;
	}

	public override void OnBack()
	{
		Debug.Log("activity onback");
		UISmithyTabControl smithyTab = (UISmithyTabControl)MonoSingleton<UIHallManager>.GetInstance().smithyTabControl;
		// The Unity object conversion is false for both a null and a destroyed control.
		if ((bool)smithyTab)
		{
			smithyTab.BackToLastUIHandler(null);
		}
		MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
	}
}
