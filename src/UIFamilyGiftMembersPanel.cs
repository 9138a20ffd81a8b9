/*
 * Middle step of sending a gift to picked members: lists family members sorted by lifetime
 * contribution and shows how many are picked against the minimum. The picked set lives in
 * FamilyMapManager. This panel reads its count, follows its SendNumChange event while enabled, and
 * empties the set on destroy. Confirm moves on only when at least dwMinTargetCount members are
 * picked.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyGiftMembersPanel : MonoBehaviour
{
	public UIEventListener confirmBtn;
	public UIEventListener prevBtn;

	public delegate void NextDelegate();
	public NextDelegate onNextClick;

	public UIFamilyGiftMemberList memberList;
	public UILabel memberNumbLbl;
	public UILabel memberLimitLbl;

	public delegate void PrevBtnDelegate(FamilyGiftPanelType type);
	public PrevBtnDelegate onPrevBtnClick;

	private FamilyMapManager familyMapManger;
	private PkgCS.CSFamilyRedPacketData configData;

	void OnPrevHandler(GameObject go)
	{
		if (null != onPrevBtnClick)
			onPrevBtnClick(FamilyGiftPanelType.Range);
	}
	/// <summary>
	/// Fewer picks than the minimum shows a message instead of moving on; for example, 2 picked
	/// with a minimum of 3 is refused.
	/// </summary>
	void OnConfirmHandler(GameObject go)
	{
		int nSelect = MonoSingleton<FamilyMapManager>.GetInstance().GetGiftMemberList().Count;
		if (nSelect >= configData.dwMinTargetCount)
		{
			if (null != onNextClick)
				onNextClick();
		}
		else
		{
			string title = Localization.instance.Get("FAMILY_GIFT_SEND_NOT_ENOUGH");
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(title);
		}
	}

	void Awake()
	{
		if (confirmBtn != null)
		{
			confirmBtn.onClick = OnConfirmHandler;
		}

		if (prevBtn != null)
		{
			prevBtn.onClick = OnPrevHandler;
		}
	}

	/// <summary>
	/// Subscribed only while enabled, so a hidden panel does not update the counter label.
	/// </summary>
	void OnEnable()
	{
		familyMapManger = MonoSingleton<FamilyMapManager>.GetInstance();
		familyMapManger.SendNumChange += OnSendNumChange;
	}

	void OnDisable()
	{
		if (familyMapManger != null)
		{
			familyMapManger.SendNumChange -= OnSendNumChange;
		}
	}

	void OnSendNumChange(int num)
	{
		if (memberNumbLbl != null && configData != null)
		{
			// Shows picked count over the minimum, for example 2/3.
			memberNumbLbl.text = string.Format("{0}/{1}", num, configData.dwMinTargetCount);
		}
	}

	/// <summary>
	/// configData is stored before the active check so a later confirm or counter update still sees
	/// it; the list itself is filled only when the panel is active.
	/// </summary>
	public void RefreshContent(PkgCS.CSFamilyRedPacketData data)
	{
		this.configData = data;

		if (gameObject.activeSelf == false)
		{
			return;
		}

		ListView<FamilyMemberInfo> members = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
		// Sorts by historyTotalContribute in descending order, because p2 is compared against p1.
		members.Sort(delegate(FamilyMemberInfo p1, FamilyMemberInfo p2)
		{
			return p2.historyTotalContribute.CompareTo(p1.historyTotalContribute);
		});

		if (memberList != null)
		{
			memberList.RefreshContent(members);
		}

		if (memberLimitLbl != null)
		{
			memberLimitLbl.text = Localization.instance.Get("FAMILY_GIFT_NUM_LIMIT", data.dwMinTargetCount);
		}

		int nSelect = MonoSingleton<FamilyMapManager>.GetInstance().GetGiftMemberList().Count;
		memberNumbLbl.text = string.Format("{0}/{1}", nSelect, configData.dwMinTargetCount);
	}


	/// <summary>
	/// Empties the picked set so a later gift starts with no members chosen.
	/// </summary>
	void OnDestroy()
	{
		if (familyMapManger != null)
		{
			familyMapManger.ClearGiftMemberList();
		}
	}
}
