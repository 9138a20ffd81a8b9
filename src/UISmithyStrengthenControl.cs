/*
 * Runs equipment strengthening in the smithy. A press on the left-side button reaches
 * StrengthenHandler, and DoStrengthen checks for a selected item, the level cap and enough gold,
 * showing a tip when a check fails. ResponseStrengthen handles the server reply: it unlocks the
 * screen, and on success it calls StrengthenComplete. StrengthenComplete shows the property gains
 * as bubble tips, locks the screen, applies the new level and plays the NPC animation. That
 * animation calls StrengthenEffectAllComplete, which unlocks the screen and either tries again
 * while the button is still held, or ends the run and raises CompleteEvent.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyStrengthenControl : UIBaseControl 
{
	public delegate void StrengthenDelegate();
	public event StrengthenDelegate CompleteEvent;

	public Vector3 BubbleTipsPos;

	public UISmithyStrengthenInfo			mStrengthenInfo;
	public UISmithyStrengthenLeftSide		mStrengthenLeftSideInfo;

	private Character						mCharacter;
	private Equipment 						mEquipment;

	/// <summary>
	/// When true, a failed check in DoStrengthen also raises CompleteEvent to end the automatic
	/// run.
	/// </summary>
	private bool							isAutoStrengthen = false;
	/// <summary>
	/// Holds the last press state from the button. StrengthenEffectAllComplete reads it to decide
	/// whether to keep going.
	/// </summary>
	private bool							isMouseDown = false;

	protected override void OnInitialize()
	{
		mStrengthenInfo.Initialize();
		mStrengthenLeftSideInfo.Initialize2();
		// The left side forwards both press and release, with state telling them apart.
		mStrengthenLeftSideInfo.StrenthenEvent += StrengthenHandler;
	}
	
	/// <summary>
	/// Clears mCharacter, so the info panel and StrengthenComplete treat the equipment as worn by
	/// nobody until mCharacter is set again.
	/// </summary>
	public void Refresh(Equipment equipment)
	{
		mEquipment = equipment;
		mCharacter = null;
		mStrengthenLeftSideInfo.RefreshContent(equipment);
		mStrengthenInfo.RefreshContent(mCharacter, equipment);
	}

	/// <summary>
	/// Returns true only when an item is selected, it is below max level, and the leader has at
	/// least the cost of the next level.
	/// </summary>
	public bool DoStrengthen()
	{
		Equipment strengthenEquipment = mEquipment;
		if (null == strengthenEquipment)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NoSelectThings"), null, 1.5f);
			return false;
		}
		if (strengthenEquipment.strengthenLv >= strengthenEquipment.maxStrengthenLv)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("ReachLevelTop"), null, 1.5f);
			if (isAutoStrengthen)
			{
				DispatchCompleteEvent();
			}
			return false;
		}
		int money = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
		uint cost = Singleton<EquipmentStrengthenDataManager>.GetInstance ().GetStrengthenMoney (strengthenEquipment.strengthenLv, strengthenEquipment.quality);
		// Comparing an int with a uint promotes both to long, so a negative gold value still
		// counts as too little.
		if (money < cost)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("GoldShortage"), null, 1.5f);
			if (isAutoStrengthen)
			{
				DispatchCompleteEvent();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// A release only records the state and returns. A press clears auto mode, so a failed manual
	/// check plays the refusal animation instead of raising CompleteEvent.
	/// </summary>
	void StrengthenHandler(GameObject go, bool state)
	{
		isMouseDown = state;
		if (!state) {
			return;	
		}
		isAutoStrengthen = false;
		if (!DoStrengthen ()) {
			Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.SMITHY_ATTACK_UI_NO, false);
		}
	}
	void AutoStrengthenHandler()
	{
		isAutoStrengthen = true;
        DoStrengthen();
	}
	
	void ResponseStrengthen(CSMsgResult result, PkgCS.CSPKG msg)
	{
		// Unlocks first, so every reply path, including errors, frees the screen.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		// Only a successful transport result that carries the expected command id is read as a
		// strengthen reply.
		if (result == CSMsgResult.Success && null != msg && msg.stHead.dwCmd == 757)
		{
			PkgCS.CSUpgradeEquipRes res = msg.stBody.stCSUpgradeEquipRes;
			if (null != res && res.iResult == 0)
			{
                ssLogger.Log("ResponseStrengthen");
				StrengthenComplete(res.dwLevel);
			}
			else if (null != res)
			{
                // Each error code gets its own message. Code 10900 returns straight away, and code
                // 1 still counts toward the strengthen task through TaskCheck.
                if (res.iResult == 10019)
                {
					Singleton<UnlockDataManager>.GetInstance().ShowLockMsg (PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_NEWBIE_EQUIPUP);
                }
                else if (res.iResult == 10900)
                {
					MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DungeonDeny"));
                    return;
                }
				else if (res.iResult == 1)
				{
					MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentStrengthFail"));
					ssLogger.Log("rp问题导致装备强化失败");
					TaskCheck();
				}
				else
				{
					// Codes that CheckAccountBlocked recognises show nothing here.
					if(NetworkMsgHandler.CheckAccountBlocked(res.iResult))
					{}
					else
						MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentStrengthFail"));
				}
			}
		}
		else
		{
			ssLogger.LogError(string.Format("Network error, code:{0}", result));
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentStrengthFail"));
		}
	}
	
	/// <summary>
	/// Accepts the server's new level. It does nothing with no selection, at max level, or when
	/// levelup is below the current level.
	/// </summary>
	public void StrengthenComplete(uint levelup)
	{
		if (null == mEquipment) {
			return;	
		}
		if (mEquipment.strengthenLv >= mEquipment.maxStrengthenLv)
		{
			return;
		}
		if (mEquipment.strengthenLv > levelup)
		{
			return;
		}

		// Cannot wrap, because the guard above makes levelup at least the current level. For
		// example, level 3 with a reply of 5 gives dif 2, which shows the StrengthHit tip with 2
		// appended.
		uint dif = levelup - mEquipment.strengthenLv;
		if (dif >= 2)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("StrengthHit") + dif, null, 1.5f);
		}
		// The preview equipment the info panel built for the next level; gains are measured
		// against it.
		Equipment targetEquipment = mStrengthenInfo.mTargetEquipment;
		int column = 0;
		// Zero when data or MainProp is missing, so the main-property loop is skipped.
		int totalLength = (null != mEquipment.data && null != mEquipment.data.MainProp) ? mEquipment.data.MainProp.Length : 0;

		// Drops any tips still queued before the new gain tips are added.
		MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ClearWaitList();

		for (int i = 0; i < totalLength; ++i)
		{
			if (null == mEquipment.data)
			{
				return;
			}
			// Only main properties whose effect entry exists and is nonzero produce a tip.
			if (mEquipment.data.MainPropEffect != null && mEquipment.data.MainPropEffect.Length > i
				&& mEquipment.data.MainPropEffect[i] != 0)
			{
				BattleEnum.FightProType fightProType = Equipment.GetProTypeByDataId(mEquipment.data.MainProp[i]);
				string tipText = Equipment.GetFightProTypeString(fightProType);
				// Both values are rounded to one decimal before subtracting. For example, 10.04
				// and 12.26 become 10.0 and 12.3, giving "+2.3"; a gain of zero or less shows no
				// tip.
				float counntValue = (float)System.Math.Round(mEquipment.GetPro(fightProType),1);
				if (null != targetEquipment)
				{
					float targetValue = (float)System.Math.Round(targetEquipment.GetPro(fightProType),1);
					float differenceValue = targetValue - counntValue;
					differenceValue =(float)System.Math.Round(differenceValue,1);
					if (differenceValue > 0)
					{
                            tipText =  tipText + "+" + differenceValue;
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips( tipText, BubbleTipsPos);
					}
				}
				++column;
			}
		}
		if (null == mEquipment || null == mEquipment.data)
		{
			return;
		}
		totalLength = mEquipment.data.SlaveProp.Length;
		for (int i = 0; i < totalLength; ++i)
		{
			// Zero entries in SlaveProp are empty slots and are skipped.
			if (mEquipment.data.SlaveProp[i] != 0)
			{
				BattleEnum.FightProType fightProType = Equipment.GetProTypeByDataId(mEquipment.data.SlaveProp[i]);
				string tipText = Equipment.GetFightProTypeString(fightProType);
				float counntValue = (float)System.Math.Round(mEquipment.GetPro(fightProType),1);
                bool isPercentage = Character.IsPrecentage(fightProType);
                if (null != targetEquipment)
				{
					float targetValue = (float)System.Math.Round(targetEquipment.GetPro(fightProType),1);
                    float differenceValue = targetValue - counntValue;
                    
					if (differenceValue > 0)
					{
                        if (isPercentage)
                        {
                            // Percentage properties are divided by 100 and rounded to two places.
                            // For example, a difference of 150 shows as "+1.5%".
                            differenceValue = (float)System.Math.Round(differenceValue / 100,2);
                            tipText = tipText + "+" + differenceValue + "%";
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tipText, BubbleTipsPos, null, false);
                        }
                        else
                        {
                            differenceValue =(float)System.Math.Round(differenceValue,1);
                            tipText = tipText + "+" + differenceValue;
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tipText, BubbleTipsPos, null, false);
                        }
					}
				}
				++column;
			}
		}

		// Stays locked until StrengthenEffectAllComplete, which the animation below calls.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy);
		// The new level is written only after the tips have been built from mEquipment.
		mEquipment.strengthenLv = levelup;
		if (null != mCharacter)
		{
			mCharacter.ResetEquipmentValue();
		}
		// Rebuilds both panels, including a new target preview from the new level.
		Refresh(mEquipment);
		// StrengthenEffectAllComplete is passed as the animation's finish callback. It is what
		// releases the lock taken above.
		Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.SMITHY_ATTACK_UI, false, StrengthenEffectAllComplete);
        TaskCheck();
	}

    /// <summary>
    /// Reports one equipment strengthen to the task system and checks the newbie-guide skip
    /// condition for it.
    /// </summary>
    void TaskCheck()
    {
        Singleton<TaskTrigger>.GetInstance().CheckComplete(PkgCS.TASK_CONDITION_MACRO.TCM_EQUIP_STRENGTHEN, 1);
		MonoSingleton<NewbieGuideManager>.GetInstance ().CheckSkipCondition (NewbieGuideSkipConditionType.TASK_SMITHY_STRENGTHEN_EQUIPMENT);
    }


	/// <summary>
	/// Runs when the strengthen animation ends. While the button is still held it tries another
	/// strengthen; otherwise it plays the refusal animation and ends the run.
	/// </summary>
	void StrengthenEffectAllComplete()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		if(isMouseDown)
		{
			if (!DoStrengthen ()) {
				Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.SMITHY_ATTACK_UI_NO, false);
			}
		}
		else
		{
			Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.npcAction.PlayActionType(HallNpcAnimationChange.Action_Type.SMITHY_ATTACK_UI_NO, false);
			DispatchCompleteEvent();
		}
	}

	void DispatchCompleteEvent()
	{
		if (null != CompleteEvent)
		{
			CompleteEvent();
		}
    }

    /// <summary>
    /// A param of 0 gives the strengthen button and 1 the auto button. Any other value, or a
    /// missing left side, gives null.
    /// </summary>
    public GameObject GetNewbieGuideConfirmGameObject(uint param)
    {
        if (null != mStrengthenLeftSideInfo)
        {
            if (param == 0)
            {
                return mStrengthenLeftSideInfo.strengthenButton;
            }
            else if (param == 1)
            {
                return mStrengthenLeftSideInfo.autoStrengthenButton;
            }
        }
        return null;
    }
}
