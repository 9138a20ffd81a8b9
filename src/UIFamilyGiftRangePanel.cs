/*
 * First step of sending a gift: the player chooses between all family members and picked members,
 * and confirm passes that choice to onNextClick.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyGiftRangePanel : MonoBehaviour
{
	public UILabel selectOnlyTitle;
	public UILabel allTitle;
	public UIEventListener confirmBtn;
	public UIToggle toggleOnlySelect;
	public UIToggle toggleAll;
	public delegate void GiftSendRange(FamilyGiftRangeType range);
	public GiftSendRange onNextClick;

	FamilyGiftRangeType sendRange;

	public void RefreshContent(PkgCS.CSFamilyRedPacketData data, bool isBackSelect)
	{

		if (selectOnlyTitle == null || allTitle == null || data == null)
		{
			ssLogger.LogError("UIFamilyCreateSignPanel init null item");
			return;
		}

		string family = StringHelper.BytesToString(data.szName);
		selectOnlyTitle.text = Localization.instance.Get("FAMILY_GIFT_SELECT_ONLY", family);
		allTitle.text = Localization.instance.Get("FAMILY_GIFT_ALL", family);
		confirmBtn.onClick = OnConfirmHandler;
		// Only a fresh start resets the choice to all; coming back from a later step keeps the
		// earlier pick.
		if (!isBackSelect)
		{
			sendRange = FamilyGiftRangeType.all;
		}
	}

	void OnConfirmHandler(GameObject go)
	{

		if (null != onNextClick)
			onNextClick(sendRange);
	}

	/// <summary>
	/// Reacts only when this toggle turns on, so switching it off leaves the choice made by the
	/// other toggle.
	/// </summary>
	public void OnOnlySelectChecked()
	{
		if (UIToggle.current.value)
		{
			sendRange = FamilyGiftRangeType.selected;
		}
	}

	public void OnAllMemberChecked()
	{
		if (UIToggle.current.value)
		{
			sendRange = FamilyGiftRangeType.all;
		}
	}
}
