/*
 * Shows the required fragment for an equipment: it records the equipment and its backpack count,
 * writes "owned/required" pieces and sets the piece icon.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyComposeInfo : UISmithyBaseInfo
{
	public UILabel costItemLabel;

	public UITexture pieceIcon;

	public GameObject item;

	public void Initialize()
	{
	}

	public void RefreshContent(Character character, Equipment equipment)
	{
		mSource = equipment;
		// The equipment's num is overwritten with how many of this equipment the backpack holds.
		mSource.num = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(mSource.id, BaseGoods.GoodsType.EQUIPMENT);
		mCharacter = character;
		uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)equipment.pieceId);
		// For example, 12 owned pieces with pieceNum 30 gives "12/30".
		costItemLabel.text = baseItemNum + "/" + equipment.pieceNum;
		// A pieceId of 0 means there is no fragment, so the icon is hidden.
		if (equipment.pieceId == 0)
		{
			((Component)pieceIcon).gameObject.SetActive(false);
		}
		else
		{
			BaseItem baseItem = new BaseItem((uint)equipment.pieceId);
			if (baseItem != null)
			{
				pieceIcon.mainTexture = baseItem.GetIconTextrue();
			}
		}
		Refresh();
	}
}
