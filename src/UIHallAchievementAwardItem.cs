/*
 * Shows one reward slot: an icon, a count and a quality border that can mark item pieces. A null
 * goods clears the icon and draws the border at quality 1 without pieces. Disabling the slot also
 * clears the icon.
 */
using UnityEngine;

public class UIHallAchievementAwardItem : MonoBehaviour
{
	public UITexture icon;
	public UILabel numLabel;
	public UIBaseGoodsBorder baseGoodsBorder;
	
	public void Refresh(BaseGoods baseGoods)
	{
		bool showPieces = false;
		if (null != baseGoods)
		{
			icon.mainTexture = baseGoods.GetIconTextrue();
			numLabel.text = baseGoods.num.ToString();
			if (baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
			{
				showPieces = (baseGoods as BaseItem).isPieced;
			}
			baseGoodsBorder.Formart(showPieces, baseGoods.GetQuality());
		}
		else
		{
			icon.mainTexture = null;
			baseGoodsBorder.Formart(showPieces, 1u);
		}
	}
	
	void OnDisable()
	{
		icon.mainTexture = null;
	}
}
