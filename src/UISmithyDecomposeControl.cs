/*
 * Decomposes the current equipment. Refresh stores it, feeds the info and left views, and
 * precomputes the money award. The left view's ConfirmEvent sends the request under a screen lock.
 * ResponseDecompose unlocks the screen and, on success, stores the awards and calls Decompose,
 * which removes the equipment, adds each award to the backpack and shows one tip listing them.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UISmithyDecomposeControl : UIBaseControl
{
	public UISmithyDecomposeInfo decomposeInfo;

	private Equipment mEquipment;

	/// <summary>
	/// Awards from the last successful response; Decompose consumes them and then clears the array.
	/// </summary>
	private EquipDecomposeAwards[] mAwards;

	public UISmithyDecomposeLeftInfo leftInfo;

	/// <summary>
	/// Money shown in the award tip, computed in Refresh from the base decompose money plus the
	/// strengthen total.
	/// </summary>
	private long mAwardMoney;

	private Character mCharacter;

	protected override void OnPreInitialize()
	{
	}

	protected override void OnInitialize()
	{
		leftInfo.ConfirmEvent += ConfirmDecomposeHandler;
		leftInfo.Initialize();
	}

	public void Refresh(Equipment equipment)
	{
		// mEquipment must be non-null here, since its data is read below.
		mEquipment = equipment;
		mCharacter = null;
		decomposeInfo.RefreshContent(mCharacter, mEquipment);
		leftInfo.Refresh(mEquipment);
		if (mEquipment.data != null)
		{
			mAwardMoney = mEquipment.data.iDcomposeBaseMoney + Singleton<EquipmentStrengthenDataManager>.GetInstance().GetStrengthenTotalMoney(mEquipment.strengthenLv, mEquipment.quality);
		}
	}

	private void ConfirmDecomposeHandler()
	{
		// Released at the top of ResponseDecompose.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty);
		CSPKG request = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DECOMPOSE_EQIUP_REQ);
		CSDecomposeEquipReq stCSDecomposeEquipReq = request.stBody.stCSDecomposeEquipReq;
		if (stCSDecomposeEquipReq != null)
		{
			stCSDecomposeEquipReq.dwEquipID = mEquipment.id;
			MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref request, ResponseDecompose);
		}
	}

	private void ResponseDecompose(CSMsgResult result, CSPKG msg)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		// Only a successful result with command id 660 is handled; other results show nothing.
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 660)
		{
			CSDecomposeEquipRes stCSDecomposeEquipRes = msg.stBody.stCSDecomposeEquipRes;
			if (stCSDecomposeEquipRes == null)
			{
				return;
			}
			ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, stCSDecomposeEquipRes.iResult));
			if (stCSDecomposeEquipRes.iResult == 0)
			{
				ssLogger.Log("ResponseDecompose");
				mAwards = stCSDecomposeEquipRes.astEquipDecomposeAwards;
				Decompose();
			}
			else if (stCSDecomposeEquipRes.iResult == 10019)
			{
				// 10019 shows the unlock message; any other non-zero code shows the generic
				// failure.
				Singleton<UnlockDataManager>.GetInstance().ShowLockMsg(UNLOCK_ID_MACRO.UNLOCK_ID_TEAMNUM_CTRL);
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentDecomposeFail"));
			}
		}
	}

	private void Decompose()
	{
		if (mCharacter != null)
		{
			// When a character is set, its equipment slot is emptied and its values are
			// recomputed; otherwise the equipment leaves the backpack.
			int equipmentIndex = mCharacter.GetEquipmentIndex(mEquipment);
			if (mCharacter.EquipmentList != null)
			{
				mCharacter.EquipmentList[equipmentIndex] = null;
			}
			mCharacter.ResetEquipmentValue();
		}
		else
		{
			MonoSingleton<BackpackManager>.GetInstance().RemoveGoods(mEquipment);
		}
		if (mAwards != null)
		{
			int awardCount = mAwards.Length;
			// The tip starts with a fixed header line and a money line using the amount from
			// Refresh.
			string awardMessage = "恭喜你获得:\n金币x" + mAwardMoney + "\n";
			for (int i = 0; i < awardCount; i++)
			{
				EquipDecomposeAwards equipDecomposeAwards = mAwards[i];
				if (equipDecomposeAwards == null)
				{
					continue;
				}
				// Entries with wType 0 are skipped. When both equipment and item info are present,
				// the equipment is added.
				if (equipDecomposeAwards.wType != 0)
				{
					BaseGoods baseGoods = null;
					if (equipDecomposeAwards.stGoodsInfo.stEquip != null)
					{
						baseGoods = MonoSingleton<BackpackManager>.GetInstance().AddGoods(equipDecomposeAwards.stGoodsInfo.stEquip, BaseGoods.GoodsType.EQUIPMENT);
					}
					else if (equipDecomposeAwards.stGoodsInfo.stItem != null)
					{
						baseGoods = MonoSingleton<BackpackManager>.GetInstance().AddGoods(equipDecomposeAwards.stGoodsInfo.stItem, BaseGoods.GoodsType.ITEM);
					}
					if (baseGoods != null)
					{
						// Each added good appends a "name x num" line.
						awardMessage = awardMessage + baseGoods.name + "x" + baseGoods.num + "\n";
					}
				}
			}
			if (awardMessage != null)
			{
				// Drops the final newline: "...x3\n" becomes "...x3".
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(awardMessage.Substring(0, awardMessage.Length - 1));
			}
			// Clearing stops a later call from adding the same awards again.
			mAwards = null;
		}
	}
}
