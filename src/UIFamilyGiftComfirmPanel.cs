/*
 * Final step of sending a family gift package: shows the price, the package count and the
 * contribution earned, then sends the request. RefreshContent builds the recipient list from
 * either all family members or the members picked earlier, and derives the count and totals from
 * it. The Next handler checks the player's diamonds against the stored total and calls
 * onNextClick. It then rebuilds the recipient list and asks FamilyMapManager to send the gift. The
 * Prev handler only raises onPrevBtnClick.
 */
using PkgCS;
using UnityEngine;
using Assets.Scripts.Common;
using System.Collections.Generic;

public class UIFamilyGiftComfirmPanel : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel sendCountLabel;
	public UILabel singlePriceLabel;
	public UILabel diamondCost;
	public UILabel packageNum;
	public UILabel packageNameLabel;
	public UILabel contriubeLabel;

	public UITexture diamondIcon;
	public UITexture packageIcon;

	public UIEventListener NextBtn;
	public UIEventListener PrevBtn;

	public delegate void NextDelegate();
	public NextDelegate onNextClick;

	public delegate void PrevBtnDelegate();
	public PrevBtnDelegate onPrevBtnClick;

    /// <summary>
    /// Kept from RefreshContent so the send request uses the same recipient choice the displayed
    /// totals were computed for.
    /// </summary>
    private bool _isTargetAll = false;

    /// <summary>
    /// Diamond cost of the whole send; it stays 0 when the send count has reached its maximum.
    /// </summary>
    private uint toatalPrice = 0;
    private PkgCS.CSFamilyRedPacketData configData;
    private List<ulong> selectIds;
    /// <summary>
    /// Number of recipients, which is also the package count shown and sent.
    /// </summary>
    private ushort packageGetNum;
	public void RefreshContent(PkgCS.CSFamilyRedPacketData data,bool isTargetAll)
	{
        _isTargetAll = isTargetAll; 
        this.configData = data;
        this.selectIds = GetSelectRoleIDs(isTargetAll);
        if(this.selectIds != null)
        {
            this.packageGetNum = (ushort)selectIds.Count;
        }
		uint maxCount = data.dwPriceCount;
		uint hasSendCount = MonoSingleton<FamilyMapManager>.GetInstance().GetGiftSendCount((ushort)data.dwID);
		uint price = 0;
		toatalPrice = 0;
		// The price depends on how many times this gift was already sent. With 2 of a maximum 5
		// sent, price is Price[2] and the total is that times the recipient count; at 5 of 5, both
		// stay 0.
		if (hasSendCount >= 0 && hasSendCount < maxCount)
		{
			price = data.Price[(int)hasSendCount];
            toatalPrice = price * packageGetNum;
		}

        // Contribution scales with recipients: 10 per package for 4 members gives 40.
        uint targetContribute = data.dwAddContribution * packageGetNum;

        string Name = StringHelper.BytesToString(data.szName);
        sendCountLabel.text = string.Format("{0}/{1}", hasSendCount, maxCount);
		singlePriceLabel.text = Localization.instance.Get("FAMILY_GIFT_SINGLE_PRICE", price);
		titleLabel.text = Localization.instance.Get("FAMILY_GIFT_CONFIRM_TITLE", Name);
		packageNameLabel.text = Name;
		contriubeLabel.text = targetContribute.ToString();
		diamondCost.text = toatalPrice.ToString();
		packageNum.text = packageGetNum.ToString();

		// Icons are loaded only while their texture is empty, so later refreshes keep the first
		// one loaded.
		if (diamondIcon != null && diamondIcon.mainTexture == null)
		{
			diamondIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Diamond);
		}

		if (packageIcon != null && packageIcon.mainTexture == null)
		{
			packageIcon.mainTexture = Resources.Load("Icon/FamilyGift/" + data.dwIconID) as Texture2D;
		}

		NextBtn.onClick = OnNextHandler;
		PrevBtn.onClick = OnPrevHandler;
	}

	/// <summary>
	/// Unloads the diamond icon texture and clears the reference.
	/// </summary>
	void OnDestroy()
	{
		if (diamondIcon != null && diamondIcon.mainTexture != null)
		{
			Resources.UnloadAsset(diamondIcon.mainTexture );
			diamondIcon.mainTexture = null;
		}
	}

	void OnPrevHandler(GameObject go)
	{
		if (onPrevBtnClick!= null)
			onPrevBtnClick();
	}
	/// <summary>
	/// Nothing happens unless the player holds at least toatalPrice diamonds and a listener is set;
	/// the listener runs before the send request.
	/// </summary>
	void OnNextHandler(GameObject go)
	{
        if (CheckDiamond((int)this.toatalPrice) && null != onNextClick)
        {
            this.onNextClick();

            List<ulong> selectIds = GetSelectRoleIDs(_isTargetAll);
            // Range flag sent with the request: 1 for all members, 0 for the picked members.
            int calType = _isTargetAll ? 1 : 0;
            MonoSingleton<FamilyMapManager>.GetInstance().RequestSendGift((ushort)this.configData.dwID, this.toatalPrice, (byte)(calType), this.packageGetNum, selectIds);
        }
	}

    /// <summary>
    /// Copies role IDs either from the family member list or from FamilyMapManager's picked-member
    /// list. The result is a new list, empty when the source is empty.
    /// </summary>
    private List<ulong> GetSelectRoleIDs(bool isTargetAll)
    {
        List<ulong> selectIds = new List<ulong>();
        ListView<FamilyMemberInfo> memberList = new ListView<FamilyMemberInfo>();
        if (isTargetAll)
        {
            memberList = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        }
        else
        {
            memberList = MonoSingleton<FamilyMapManager>.GetInstance().GetGiftMemberList();
        }
        for (int i = 0; i < memberList.Count; i++)
        {
            selectIds.Add(memberList[i].roleId);
        }

        return selectIds;
		
    }

	/// <summary>
	/// Same check as CheckDiamond, but against the player's money and with a money-shortage tip.
	/// </summary>
	private bool CheckMoney(int value)
	{
		if (MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney < value)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MoneyShortage"), null);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows a diamond-shortage tip and returns false when the player has fewer diamonds than
	/// value.
	/// </summary>
	private bool CheckDiamond(int value)
	{
		if (MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond < value)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondShortage"), null);
			return false;
		}
		return true;
	}
}
