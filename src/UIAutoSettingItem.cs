/*
 * Edits one slot of FamilyManager.autoJoinCondition, chosen by joinCondition, and writes each
 * change straight back to that shared array. A slot value of 0 means the condition is off, and
 * mIsSelectToggle shows whether it is on. TaxLv, BattlePower and JJC_Rank are numbers held in
 * mCurNum; they are changed by the add and minus buttons or by typed input, and each is clamped to
 * a range set per condition. Enum_Other is a bit mask held in mCurSelectJob and set by four class
 * toggles. RefreshAutoJoinItem pulls the stored values back into the controls on Awake and on each
 * RecieveAutoSettingJoin event.
 */
using Assets.Scripts.Common;
using PkgCS;
using System;
using UnityEngine;

public class UIAutoSettingItem : MonoBehaviour
{
	public UIToggle mIsSelectToggle;
	public UIEventListener mAddNumEvent;
	public UIEventListener mMinusNumEvent;
	public UIInput mInputNum;
	public UILabel mTitleLable;
	public UIToggle mToggleJian;
	public UIToggle mToggleFa;
	public UIToggle mToggleJi;
	public UIToggle mToggleYou;
	/// <summary>
	/// Index into autoJoinCondition. It also chooses between numeric and bit-mask handling and sets
	/// the limits that apply.
	/// </summary>
	public Enum_AutoJoin_Condition joinCondition;
	/// <summary>
	/// Last numeric value. It is kept even when the condition is switched off, so turning the
	/// condition back on restores it.
	/// </summary>
	private uint mCurNum;
	/// <summary>
	/// Class bit mask for Enum_Other: bit 1 is Jian, bit 2 Fa, bit 4 You and bit 5 Ji.
	/// </summary>
	private uint mCurSelectJob;
	private void Awake()
	{
		if (this.mAddNumEvent != null)
		{
			this.mAddNumEvent.onClick = new UIEventListener.VoidDelegate(this.AddValue);
		}
		if (this.mMinusNumEvent != null)
		{
			this.mMinusNumEvent.onClick = new UIEventListener.VoidDelegate(this.MinusValue);
		}
		if (this.mInputNum != null)
		{
			this.mInputNum.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.InputChangeHandler)));
		}
		if (this.mToggleJian != null)
		{
			this.mToggleJian.gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.IsSelectJian);
			this.mToggleJian.value = false;
		}
		if (this.mToggleFa != null)
		{
			this.mToggleFa.gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.IsSelectFa);
			this.mToggleFa.value = false;
		}
		if (this.mToggleJi != null)
		{
			this.mToggleJi.gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.IsSelectJi);
			this.mToggleJi.value = false;
		}
		if (this.mToggleYou != null)
		{
			this.mToggleYou.gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.IsSelectYou);
			this.mToggleYou.value = false;
		}
		if (this.mIsSelectToggle != null)
		{
			this.mIsSelectToggle.gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.IsSelectCondition);
			this.mIsSelectToggle.value = false;
		}
		// Subscribed before the first refresh and removed in OnDestroy. Removing a new delegate
		// for the same method and target drops the one added here.
		Singleton<FamilyManager>.GetInstance().RecieveAutoSettingJoin += new FamilyManagerVoidEvent(this.RefreshAutoJoinItem);
		this.RefreshAutoJoinItem();
	}
	private void OnDestroy()
	{
		Singleton<FamilyManager>.GetInstance().RecieveAutoSettingJoin -= new FamilyManagerVoidEvent(this.RefreshAutoJoinItem);
	}
	/// <summary>
	/// Only a nonzero stored value changes the controls; a 0 leaves the toggles and text as they
	/// are. For Enum_Other the mask is decoded bit by bit. Example: a stored 50 has bits 1, 4 and 5
	/// set, so it turns on Jian, You and Ji and turns off Fa.
	/// </summary>
	private void RefreshAutoJoinItem()
	{
		if (this.joinCondition == Enum_AutoJoin_Condition.Enum_TaxLv)
		{
			if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] != 0u)
			{
				this.mIsSelectToggle.value = true;
				this.mCurNum = Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition];
				this.mInputNum.text = this.mCurNum.ToString();
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_BattlePower)
		{
			if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] != 0u)
			{
				this.mIsSelectToggle.value = true;
				this.mCurNum = Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition];
				this.mInputNum.text = this.mCurNum.ToString();
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_JJC_Rank)
		{
			if (Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] != 0u)
			{
				this.mIsSelectToggle.value = true;
				this.mCurNum = Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition];
				this.mInputNum.text = this.mCurNum.ToString();
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_Other && Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] != 0u)
		{
			this.mIsSelectToggle.value = true;
			this.mCurSelectJob = Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition];
			if (this.GetbitValue(this.mCurSelectJob, 1) == 1u)
			{
				this.mToggleJian.value = true;
			}
			else
			{
				this.mToggleJian.value = false;
			}
			if (this.GetbitValue(this.mCurSelectJob, 2) == 1u)
			{
				this.mToggleFa.value = true;
			}
			else
			{
				this.mToggleFa.value = false;
			}
			if (this.GetbitValue(this.mCurSelectJob, 4) == 1u)
			{
				this.mToggleYou.value = true;
			}
			else
			{
				this.mToggleYou.value = false;
			}
			if (this.GetbitValue(this.mCurSelectJob, 5) == 1u)
			{
				this.mToggleJi.value = true;
			}
			else
			{
				this.mToggleJi.value = false;
			}
		}
	}
	/// <summary>
	/// Turning the master toggle on writes the cached value: mCurSelectJob for Enum_Other and
	/// mCurNum otherwise. Turning it off writes 0 in both cases, while the cached values stay.
	/// </summary>
	private void IsSelectCondition(GameObject go)
	{
		if (this.mIsSelectToggle.value)
		{
			if (this.joinCondition == Enum_AutoJoin_Condition.Enum_Other)
			{
				Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
			}
			else
			{
				Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurNum;
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_Other)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Math.Pow(2, 1) is 2, so this handler flips bit 1. Switching the class toggle on also
	/// switches the master toggle on.
	/// </summary>
	private void IsSelectJian(GameObject go)
	{
		if (this.mToggleJian.value)
		{
			this.mIsSelectToggle.value = true;
			this.mCurSelectJob |= (uint)Math.Pow(2.0, 1.0);
		}
		else
		{
			// The master toggle is cleared only once all four class toggles are off; after that
			// the stored condition is 0.
			this.SetSelectToggle();
			// SetSelectToggle reads the toggle states, not the mask, so clearing the bit after it
			// does not change its outcome.
			this.mCurSelectJob &= ~(uint)Math.Pow(2.0, 1.0);
		}
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Same flow as IsSelectJian for bit 2 (value 4). In the on case the slot is written a second
	/// time below with the same mask.
	/// </summary>
	private void IsSelectFa(GameObject go)
	{
		if (this.mToggleFa.value)
		{
			this.mIsSelectToggle.value = true;
			this.mCurSelectJob |= (uint)Math.Pow(2.0, 2.0);
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			this.SetSelectToggle();
			this.mCurSelectJob &= ~(uint)Math.Pow(2.0, 2.0);
		}
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Same flow for bit 5 (value 32).
	/// </summary>
	private void IsSelectJi(GameObject go)
	{
		if (this.mToggleJi.value)
		{
			this.mIsSelectToggle.value = true;
			this.mCurSelectJob |= (uint)Math.Pow(2.0, 5.0);
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			this.SetSelectToggle();
			this.mCurSelectJob &= ~(uint)Math.Pow(2.0, 5.0);
		}
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Same flow for bit 4 (value 16).
	/// </summary>
	private void IsSelectYou(GameObject go)
	{
		if (this.mToggleYou.value)
		{
			this.mIsSelectToggle.value = true;
			this.mCurSelectJob |= (uint)Math.Pow(2.0, 4.0);
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			this.SetSelectToggle();
			this.mCurSelectJob &= ~(uint)Math.Pow(2.0, 4.0);
		}
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurSelectJob;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Clears the master toggle only when all four class toggles are off. It never sets the master
	/// toggle.
	/// </summary>
	private void SetSelectToggle()
	{
		if (!this.mToggleFa.value && !this.mToggleJian.value && !this.mToggleJi.value && !this.mToggleYou.value)
		{
			this.mIsSelectToggle.value = false;
		}
	}
	/// <summary>
	/// An empty input leaves mCurNum as it was but still writes the slot according to the master
	/// toggle. A positive value switches the condition on and is clamped: for example, 600000 typed
	/// for BattlePower is shown and stored as 500000. Zero switches the condition off and shows 0.
	/// </summary>
	private void InputChangeHandler()
	{
		if (!string.IsNullOrEmpty(this.mInputNum.value))
		{
			uint inputValue;
			try
			{
				// Text that cannot be parsed or is negative gives 0 and turns the condition off;
				// values too big for uint are capped.
				inputValue = Convert.ToUInt32(this.mInputNum.value);
			}
			catch (FormatException)
			{
				inputValue = 0u;
				this.mIsSelectToggle.value = false;
			}
			catch (OverflowException)
			{
				// Overflow comes from either a negative number or one above uint.MaxValue, and the
				// leading sign decides which.
				inputValue = this.mInputNum.value.TrimStart().StartsWith("-") ? 0u : uint.MaxValue;
			}
			if (inputValue <= 0u)
			{
				this.mInputNum.value = "0";
				inputValue = 0u;
				this.mIsSelectToggle.value = false;
			}
			else
			{
				this.mIsSelectToggle.value = true;
				inputValue = this.CheckInputCondition(inputValue);
				this.mInputNum.value = inputValue.ToString();
			}
			this.mCurNum = inputValue;
		}
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurNum;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	private void AddValue(GameObject go)
	{
		// The master toggle follows the new value: 0 switches the condition off, and any other
		// value switches it on.
		this.mCurNum = this.CheckAddCondition();
		if (this.mCurNum == 0u)
		{
			this.mIsSelectToggle.value = false;
		}
		else
		{
			this.mIsSelectToggle.value = true;
		}
		this.mInputNum.text = this.mCurNum.ToString();
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurNum;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Mirror of AddValue, using CheckMinusCondition.
	/// </summary>
	private void MinusValue(GameObject go)
	{
		this.mCurNum = this.CheckMinusCondition();
		if (this.mCurNum == 0u)
		{
			this.mIsSelectToggle.value = false;
		}
		else
		{
			this.mIsSelectToggle.value = true;
		}
		this.mInputNum.text = this.mCurNum.ToString();
		if (this.mIsSelectToggle.value)
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = this.mCurNum;
		}
		else
		{
			Singleton<FamilyManager>.GetInstance().autoJoinCondition[(int)this.joinCondition] = 0u;
		}
	}
	/// <summary>
	/// Steps mCurNum up and caps the result per condition. TaxLv goes up by 1 to a configured
	/// constant, BattlePower by 1000 to 500000, JJC_Rank by 1 to 2000, and any other condition by 1
	/// to 10000000. Example: BattlePower at 499500 gives 500500, which is capped to 500000.
	/// </summary>
	private uint CheckAddCondition()
	{
		uint result;
		if (this.joinCondition == Enum_AutoJoin_Condition.Enum_TaxLv)
		{
			result = this.mCurNum + 1u;
			if (result >= Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO._CONF_CONSTANT_VALUE_ID_MAX__))
			{
				result = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO._CONF_CONSTANT_VALUE_ID_MAX__);
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_BattlePower)
		{
			result = this.mCurNum + 1000u;
			if (result >= 500000u)
			{
				result = 500000u;
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_JJC_Rank)
		{
			result = this.mCurNum + 1u;
			if (result >= 2000u)
			{
				result = 2000u;
			}
		}
		else
		{
			result = this.mCurNum + 1u;
			if (result >= 10000000u)
			{
				result = 10000000u;
			}
		}
		return result;
	}
	/// <summary>
	/// Applies the same caps as CheckAddCondition to a typed value, without any step.
	/// </summary>
	private uint CheckInputCondition(uint value)
	{
		if (this.joinCondition == Enum_AutoJoin_Condition.Enum_TaxLv)
		{
			if (value >= Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO._CONF_CONSTANT_VALUE_ID_MAX__))
			{
				value = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO._CONF_CONSTANT_VALUE_ID_MAX__);
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_BattlePower)
		{
			if (value >= 500000u)
			{
				value = 500000u;
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_JJC_Rank)
		{
			if (value >= 2000u)
			{
				value = 2000u;
			}
		}
		else if (value >= 10000000u)
		{
			value = 10000000u;
		}
		return value;
	}
	/// <summary>
	/// The subtraction is done first and can wrap around as uint. The test on mCurNum, not on
	/// result, therefore replaces any step that would go below zero with 0. Example: BattlePower
	/// 1500 gives 500, while 800 gives 0.
	/// </summary>
	private uint CheckMinusCondition()
	{
		uint result;
		if (this.joinCondition == Enum_AutoJoin_Condition.Enum_TaxLv)
		{
			result = this.mCurNum - 1u;
			if (this.mCurNum <= 1u)
			{
				result = 0u;
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_BattlePower)
		{
			result = this.mCurNum - 1000u;
			if (this.mCurNum <= 1000u)
			{
				result = 0u;
			}
		}
		else if (this.joinCondition == Enum_AutoJoin_Condition.Enum_JJC_Rank)
		{
			result = this.mCurNum - 1u;
			if (this.mCurNum <= 1u)
			{
				result = 0u;
			}
		}
		else
		{
			result = this.mCurNum - 1u;
			if (this.mCurNum <= 1u)
			{
				result = 0u;
			}
		}
		return result;
	}
	/// <summary>
	/// Returns the bit at index of input as 0 or 1, for index 0 to 31. Shifting left by 31 minus
	/// index moves that bit to the top, and shifting right by 31 drops all the others. Example:
	/// input 50 with index 4 is shifted left by 27, which leaves bit 4 on top, so the result is 1.
	/// </summary>
	private uint GetbitValue(uint input, int index)
	{
		if (index > 32)
		{
			return 0u;
		}
		int topBit = 8 * 4 - 1;
		uint bit = input << (topBit - index);
		bit >>= topBit;
		return bit;
	}
}
