/*
 * A cost slot shows one required good, how many the player owns against how many are needed, and a
 * red count when short. RefreshContent stores the values, then sets the icon and label according
 * to the goods type.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFWingCostItem : MonoBehaviour
{
	public UITexture icon;

	public GameObject selectedIcon;

	public UILabel amountLabel;

	public UIBaseGoodsBorder baseGoodsBorder;

	private bool _selected;

	public uint hasNum
	{
		get;
		private set;
	}

	public uint needNum
	{
		get;
		private set;
	}

	public uint singleDiamondCost
	{
		get;
		private set;
	}

	public uint addFactor
	{
		get;
		private set;
	}

	public BaseGoods data
	{
		get;
		private set;
	}

	public void RefreshContent(BaseGoods baseGoods, uint NeedAmount, uint singleDiamondCost, uint addFactor)
	{
		this.data = baseGoods;
		bool inSrc = false;
		this.needNum = NeedAmount;
		this.singleDiamondCost = singleDiamondCost;
		this.addFactor = addFactor;
		// hasNum resets to 0, so null goods count as none owned. Other goods types also count as
		// none owned and keep their previous icon and text.
		this.hasNum = 0u;
		if (baseGoods != null)
		{
			if (baseGoods.goodsType == BaseGoods.GoodsType.HelpGong)
			{
				this.hasNum = Singleton<FamilyShopManager>.GetInstance().mHelpGongNum;
				this.icon.mainTexture = baseGoods.GetIconTextrue();
				// HelpGong shows only the needed amount; equipment and items show "owned/needed",
				// e.g. "2/5".
				this.amountLabel.text = NeedAmount.ToString();
				this.amountLabel.gameObject.SetActive(true);
			}
			else if (baseGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
			{
				this.hasNum = baseGoods.num;
				Equipment equipment = baseGoods as Equipment;
				if (equipment != null)
				{
					this.icon.mainTexture = equipment.GetIconTextrue();
					this.amountLabel.text = equipment.num.ToString() + "/" + NeedAmount;
					this.amountLabel.gameObject.SetActive(true);
				}
			}
			else if (baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
			{
				this.hasNum = baseGoods.num;
				BaseItem baseItem = baseGoods as BaseItem;
				if (baseItem != null)
				{
					PkgData.ItemType itemType = baseItem.itemType;
					this.icon.mainTexture = baseItem.GetIconTextrue();
					this.amountLabel.text = baseItem.num + "/" + NeedAmount;
					this.amountLabel.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			this.icon.mainTexture = null;
			this.amountLabel.gameObject.SetActive(false);
		}
		if (null != this.baseGoodsBorder && baseGoods != null)
		{
			this.baseGoodsBorder.Formart(inSrc, baseGoods.GetQuality());
		}
		// Need 5 with 2 owned turns the count red; null goods with need 0 stay white.
		if (this.needNum > this.hasNum)
		{
			this.amountLabel.color = Color.red;
		}
		else
		{
			this.amountLabel.color = Color.white;
		}
	}

	public bool selected
	{
		get
		{
			return this._selected;
		}
		set
		{
			// The selection icon and the stored flag always change together.
			this.selectedIcon.SetActive(value);
			this._selected = value;
		}
	}
}
