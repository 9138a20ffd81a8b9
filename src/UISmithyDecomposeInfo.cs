/*
 * Shows what breaking down an equipment yields: a money amount and the first award goods from the
 * equipment's decompose table, drawn as an icon and a name. RefreshContent stores the character
 * and equipment in the base class's fields, works out the money, then looks up the award entry. It
 * calls the base Refresh only when the decompose table has at least one entry.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyDecomposeInfo : UISmithyBaseInfo
{	
	public UILabel awardMoneyLabel;
	public UITexture awardItemIcon;
	public UILabel awardItemLabel;
	
	/// <summary>
	/// Kept between calls, so an equipment without data shows the money from the previous refresh.
	/// </summary>
	private long mAwardMoney = 0;
	
	public void RefreshContent(Character character, Equipment item)
	{
		mCharacter = character;
		mSource = item;
		if (null == mSource)
		{
			return;
		}
		
		if (null != mSource.data)
		{
			// Base decompose money plus the total strengthen money for the item's level and
			// quality. For example, base 100 and a strengthen total of 350 shows 450.
			mAwardMoney = mSource.data.iDcomposeBaseMoney + Singleton<EquipmentStrengthenDataManager>.GetInstance().GetStrengthenTotalMoney(mSource.strengthenLv, mSource.quality);
		}
		awardMoneyLabel.text = mAwardMoney.ToString();
		if (null != mSource.data && null != mSource.data.astDecompose && mSource.data.astDecompose.Length > 0)
		{
			// Only the first decompose entry is shown, even when more are listed.
			PkgData.EquipDecomposeGet decomposeData = mSource.data.astDecompose[0];
			if (null != decomposeData && decomposeData.dwType != 0)
			{
				BaseGoods awardGoods = null;
				// Goods types other than item and equipment leave awardGoods null, which blanks
				// the icon and name.
				switch ((PkgCS.GoodsType)decomposeData.dwType)
				{
				case PkgCS.GoodsType.GOODS_TYPE_ITEM:
					awardGoods = new BaseItem(decomposeData.dwID, decomposeData.dwNum);
					break;
				case PkgCS.GoodsType.GOODS_TYPE_EQUIP:
					awardGoods = new Equipment(decomposeData.dwID, decomposeData.dwNum);
					break;
				}
				if (null != awardGoods)
				{
					awardItemIcon.mainTexture = awardGoods.GetIconTextrue();
					awardItemLabel.text = awardGoods.name;
				}
				else
				{
					awardItemIcon.mainTexture = null;
					awardItemLabel.text = null;
				}
			}
			else
			{
				awardItemIcon.mainTexture = null;
				awardItemLabel.text = null;
			}
			Refresh();
		}
	}
}
