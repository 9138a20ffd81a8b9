/*
 * Fills and runs the confirmation popup for buying a trade shop item. Initialize must be called
 * first to wire the two buttons. RefreshContent copies the item's icon, text, stats, border, cost
 * and currency icon into the widgets, colours the cost with IsCurrencyEnough and caches the price
 * and currency. Confirm raises ConfirmEvent, after a message box when the currency is diamonds;
 * cancel raises CancelEvent.
 */
using System;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UITradeShopConfirmPanel : MonoBehaviour
{
	public delegate void ConfirmDelegate();

	public GameObject confirmButton;

	public GameObject cancelButton;

	public UITexture icon;

	public UILabel nameLabel;

	public UILabel ownLabel;

	public UILabel descLabel;

	public UILabel propertyLabel;

	public UILabel buyNumLabel;

	public UILabel costLabel;

	public TradeShopItem shopItem;

	public GameObject[] currencyTypeLabel;

	public UIBaseGoodsBorder baseGoodsBorder;

	public GameObject iconGameObject;

	public Vector3 centerIconPosition;

	public Vector3 leftIconPosition;

	/// <summary>
	/// Cached by RefreshContent for the diamond confirmation message and the currency check on
	/// confirm.
	/// </summary>
	private uint m_confirmPrice;

	private MONEY_TYPE_MACRO m_moneyType;

	public Transform RuneTrans;

	public event UITradeShopConfirmPanel.ConfirmDelegate ConfirmEvent;

	public event UITradeShopConfirmPanel.ConfirmDelegate CancelEvent;

	public void Initialize()
	{
		UIEventListener.Get(this.confirmButton).onClick = new UIEventListener.VoidDelegate(this.ConfirmClickHandler);
		UIEventListener.Get(this.cancelButton).onClick = new UIEventListener.VoidDelegate(this.CancelClickHandler);
	}

	public void RefreshContent(SHOP_TYPE_MACRO shopType, TradeShopItem shopItem)
	{
		// A null item leaves the previous content in place; a null baseShopGoods returns after
		// shopItem is stored.
		if (shopItem == null)
		{
			return;
		}
		this.shopItem = shopItem;
		if (shopItem.baseShopGoods == null)
		{
			return;
		}
		this.icon.mainTexture = shopItem.baseShopGoods.GetIconTextrue();
		this.nameLabel.text = shopItem.baseShopGoods.name;
		// Equipment and equipment pieces show stats with the icon moved left; a piece's stats come
		// from an equipment built from its config wID. When no config is found, the label and
		// position keep their earlier values.
		if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
		{
			this.propertyLabel.text = this.GetEquipmentPropertyDesc(shopItem.baseShopGoods as Equipment);
			this.iconGameObject.transform.localPosition = this.leftIconPosition;
		}
		else if (shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM && ((BaseItem)shopItem.baseShopGoods).itemType == ItemType.EQUIP_PIECE)
		{
			EquipDetailConf databyPieceID = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)shopItem.baseShopGoods.id);
			if (databyPieceID != null)
			{
				this.propertyLabel.text = this.GetEquipmentPropertyDesc(BaseGoodsUtil.CreateEquipment((uint)databyPieceID.wID));
				this.iconGameObject.transform.localPosition = this.leftIconPosition;
			}
		}
		else
		{
			this.propertyLabel.text = null;
			this.iconGameObject.transform.localPosition = this.centerIconPosition;
		}
		this.descLabel.text = shopItem.baseShopGoods.GetDesc();
		this.ownLabel.text = Localization.instance.Get("HasGetNum", new object[]
		{
			MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(shopItem.baseShopGoods.id, shopItem.baseShopGoods.goodsType)
		});
		this.buyNumLabel.text = Localization.instance.Get("BuyNum", new object[]
		{
			shopItem.baseShopGoods.num
		});
		this.costLabel.text = shopItem.cost.ToString();
		this.m_confirmPrice = shopItem.cost;
		this.m_moneyType = shopItem.currencyType;
		this.costLabel.color = UITools.GetMoneyColor(this.IsCurrencyEnough(shopItem));
		bool isPieced = false;
		if (this.shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
		{
			isPieced = (this.shopItem.baseShopGoods as BaseItem).isPieced;
		}
		// A sigil gets a rune border by rank and a rune placed on RuneTrans instead of the icon.
		if (this.shopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.GT_SIGIL)
		{
			SigilData sigilData = Singleton<RuneDataMgr>.GetInstance().GetSigilData(this.shopItem.baseShopGoods.id);
			this.baseGoodsBorder.pieceGameObject.SetActive(false);
			this.baseGoodsBorder.normalGameObject.SetActive(true);
			UITools.FormartRuneBorder(this.baseGoodsBorder.normalBorder, sigilData.bRank);
			this.icon.gameObject.SetActive(false);
			RuneTools.PutRuneOnTrans(this.RuneTrans, this.shopItem.baseShopGoods.id, null);
		}
		else
		{
			// This loop ends only when FreePrefab takes the child off RuneTrans.
			while (this.RuneTrans.childCount != 0)
			{
				MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(this.RuneTrans.GetChild(0).gameObject);
			}
			if (this.shopItem.baseShopGoods != null && null != this.baseGoodsBorder)
			{
				this.baseGoodsBorder.Formart(isPieced, this.shopItem.baseShopGoods.GetQuality());
			}
			this.icon.gameObject.SetActive(true);
		}
		if (this.currencyTypeLabel != null)
		{
			int labelCount = this.currencyTypeLabel.Length;
			for (int i = 0; i < labelCount; i++)
			{
				// Currency icons are indexed from MONEY_TYPE_MONEY. Example: the type right after
				// money selects icon 1.
				if (i == (int)(shopItem.currencyType - MONEY_TYPE_MACRO.MONEY_TYPE_MONEY))
				{
					this.currencyTypeLabel[i].SetActive(true);
				}
				else
				{
					this.currencyTypeLabel[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Compares the balance of the item's currency with its cost. Any other currency leaves num at
	/// 0, so any cost above 0 reads as not enough and a cost of 0 as enough.
	/// </summary>
	private bool IsCurrencyEnough(TradeShopItem item)
	{
		uint cost = item.cost;
		uint num = 0u;
		switch (item.currencyType)
		{
		case MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
			num = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
			break;
		case MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
			num = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond;
			break;
		case MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
			num = MonoSingleton<LeaderCharacterManager>.GetInstance().mReputation;
			break;
		case MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:
			num = MonoSingleton<LeaderCharacterManager>.GetInstance().mKungFuCoin;
			break;
		}
		return num >= cost;
	}

	private void ConfirmClickHandler(GameObject go)
	{
		// A diamond purchase asks again with the price; OK reaches ConfirmBuyItem through
		// ConfirmDiamondConsumeHandler.
		if (this.m_moneyType == MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND)
		{
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("ConfirmDiamondConsume", new object[]
			{
				this.m_confirmPrice
			}), UIMessageBox.Type.OKCancel, new UIMessageBox.ConfirmDelegate(this.ConfirmDiamondConsumeHandler), null, null, Localization.instance.Get("MESSAGE_BOX_CONFIRM"), Localization.instance.Get("MESSAGE_BOX_CANCEL"));
		}
		else
		{
			this.ConfirmBuyItem(null);
		}
	}

	private void ConfirmDiamondConsumeHandler(UIMessageBox mb)
	{
		this.ConfirmBuyItem(null);
	}

	private void ConfirmBuyItem(UIMessageBox mb)
	{
		if (this.ConfirmEvent != null)
		{
			this.ConfirmEvent();
		}
	}

	private void CancelClickHandler(GameObject go)
	{
		if (this.CancelEvent != null)
		{
			this.CancelEvent();
		}
	}

	/// <summary>
	/// Builds one "name :value" line per shown property, joined with newlines. It returns empty
	/// when equipment, data or MainProp is null, and null when no property is shown.
	/// </summary>
	private string GetEquipmentPropertyDesc(Equipment equipment)
	{
		string result = null;
		if (equipment == null || equipment.data == null || equipment.data.MainProp == null)
		{
			return string.Empty;
		}
		int propCount = equipment.data.MainProp.Length;
		for (int i = 0; i < propCount; i++)
		{
			// Zero entries are skipped, as are properties that IsHideProperty marks.
			if (equipment.data.MainProp[i] != 0)
			{
				BattleEnum.FightProType mainProType = Equipment.GetProTypeByDataId((uint)equipment.data.MainProp[i]);
				if (!Equipment.IsHideProperty(mainProType))
				{
					string propName = Equipment.GetFightProTypeString(mainProType) + " :";
					float value = (float)Math.Round((double)equipment.GetPro(mainProType), 1);
					if (result != null)
					{
						result += "\n";
					}
					result = result + propName + value;
				}
			}
		}
		propCount = equipment.data.SlaveProp.Length;
		for (int j = 0; j < propCount; j++)
		{
			if (equipment.data.SlaveProp[j] != 0)
			{
				BattleEnum.FightProType slaveProType = Equipment.GetProTypeByDataId((uint)equipment.data.SlaveProp[j]);
				if (!Equipment.IsHideProperty(slaveProType))
				{
					string slavePropName = Equipment.GetFightProTypeString(slaveProType) + " :";
					float slaveValue = (float)Math.Round((double)equipment.GetPro(slaveProType), 1);
					bool isPercentage = Character.IsPrecentage(slaveProType);
					if (result != null)
					{
						result += "\n";
					}
					if (isPercentage)
					{
						// Percentage values are divided by 100: a value of 1250 prints as 12.5%.
						result = result + slavePropName + Math.Round((double)(slaveValue / 100f), 2) + "%";
					}
					else
					{
						result = result + slavePropName + slaveValue;
					}
				}
			}
		}
		return result;
	}
}
