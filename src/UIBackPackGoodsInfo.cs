/*
 * Shows the detail panel for one backpack entry (an item, a piece of equipment, or the family help
 * currency) and turns its buttons into server requests. Refresh fills the labels, icon, quality
 * border and attribute rows from the chosen goods, and it decides which of the sell, dungeon and
 * open buttons appear. The open button routes by item type to a chest request, an item-use
 * request, an add-times request or the exp-book dialog. Each of the three network responses
 * unlocks the screen, removes one unit through BackpackManager, refreshes the shared collection
 * control, and then either calls Refresh again or hides the panel. mBaseGood is the state every
 * handler reads, and the collaborating controls are looked up from the hall or family-map
 * registers according to the boot state machine's top state.
 */
using Assets.Scripts.Common;
using System;
using System.Collections;
using UnityEngine;

public class UIBackPackGoodsInfo : MonoBehaviour
{
	/// <summary>
	/// One attribute row in the property list: item is the row object switched on or off, title
	/// holds the property name, preLabel holds the shown equipment's value and postLabel holds
	/// mTargetEquipment's value when a target is set.
	/// </summary>
	[Serializable]
	public class PropertyLabel
	{
		public GameObject item;

		public UILabel title;

		public UILabel preLabel;

		public UILabel postLabel;
	}

	public delegate void VoidEvent();

	public UILabel nameLabel;

	public UILabel descLabel;

	public UILabel numLabel;

	public UILabel costLabel;

	public UITexture icon;

	public GameObject selllButton;

	public GameObject dungeonBtn;

	public GameObject openBtn;

	public ParticleSystem openEffect;

	public UIBaseGoodsBorder baseGoodsBorder;

	/// <summary>
	/// The goods currently displayed. Only Refresh sets it, and the click and response handlers
	/// read it.
	/// </summary>
	private BaseGoods mBaseGood;

	public UIBackPackGoodsInfo.VoidEvent UseUpItem;

	/// <summary>
	/// -1 means no count. For equipment pieces, Refresh sets it to the number of pieces the
	/// equipment config requires, and DungeonClickHandle forwards it to the dungeon control.
	/// </summary>
	private int mItemCnt = -1;

	/// <summary>
	/// Prefab registered with the resource pool in Awake; mPrefabID keeps the id the pool returns.
	/// </summary>
	private string mItemPrefabPath = "UIPrefabs/Common/UIDropCommonItem2";

	public UIBackPackGoodsInfo.PropertyLabel[] propertyLabels;

	public UIGridExtended propertyList;

	/// <summary>
	/// When non-null, showAttributeData also writes this equipment's value for each listed property
	/// into the row's postLabel, so the two can be compared side by side.
	/// </summary>
	public Equipment mTargetEquipment;

	public GameObject goodsPanel;

	public UIEventListener model;

	public UIGridExtended mGoodsGrid;

	public UIGridExtended mGoodsGridLess;

	private Animator mAnimator;

	private int mPrefabID;

	private UIBackPackTabControl backPackTabControl;

	private UIBackPackCollectionControl backPackCollectionControl;

	/// <summary>
	/// baseGoods and displayTypes are parallel lists: index i of both describes one award
	/// presentation, and PlayEffect reads them by index.
	/// </summary>
	private ListView<BaseGoods> baseGoods = new ListView<BaseGoods>();

	private ListView<BaseGoodsUtil.SpecialAwardDisplayType> displayTypes = new ListView<BaseGoodsUtil.SpecialAwardDisplayType>();

	/// <summary>
	/// Leader property snapshot taken before a leader exp item request is sent. OnRequestUseItemRes
	/// compares it with a snapshot taken after the exp is added.
	/// </summary>
	private UILevelUpControl.PropertyData cacheFromData;

	/// <summary>
	/// Position in baseGoods and displayTypes of the presentation in progress; the two end
	/// callbacks advance it.
	/// </summary>
	private int currentIndex;

	/// <summary>
	/// Wires click handlers only for references that are assigned. It also hides the goods panel
	/// and keeps the Animator switched off; AnimationCompleteHandler switches it off again after it
	/// runs.
	/// </summary>
	private void Awake()
	{
		if (this.selllButton != null)
		{
			UIEventListener.Get(this.selllButton).onClick = new UIEventListener.VoidDelegate(this.SellClickHandle);
		}
		if (this.dungeonBtn != null)
		{
			UIEventListener.Get(this.dungeonBtn).onClick = new UIEventListener.VoidDelegate(this.DungeonClickHandle);
		}
		if (this.openBtn != null)
		{
			UIEventListener.Get(this.openBtn).onClick = new UIEventListener.VoidDelegate(this.OpenClickHandle);
		}
		if (this.model != null)
		{
			this.model.onClick = new UIEventListener.VoidDelegate(this.OnModelClick);
		}
		if (this.goodsPanel != null)
		{
			this.goodsPanel.SetActive(false);
		}
		this.mAnimator = base.GetComponent<Animator>();
		if (this.mAnimator != null)
		{
			this.mAnimator.enabled = false;
		}
		this.mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.mItemPrefabPath, 1u);
		if (this.mGoodsGrid != null)
		{
			this.mGoodsGrid.Reposition();
		}
		if (this.mGoodsGridLess != null)
		{
			this.mGoodsGridLess.Reposition();
		}
		// Runs last, so the controls come from whichever state is on top when the panel wakes. In
		// any other state both stay null, and the steps that check them for null are skipped.
		this.SetBackPack();
	}

	/// <summary>
	/// Caches the tab and collection controls once. A later change of top state does not update
	/// them.
	/// </summary>
	private void SetBackPack()
	{
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			this.backPackTabControl = Singleton<UIHallManagerRegister>.GetInstance().backPackTabControl;
			this.backPackCollectionControl = Singleton<UIHallManagerRegister>.GetInstance().backPackCollectionControl;
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			this.backPackTabControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackTabControl;
			this.backPackCollectionControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackCollectionControl;
		}
	}

	/// <summary>
	/// Looks the control up on every call. Returns null when the top state is neither the hall nor
	/// the family map, and OpenClickHandle checks for that.
	/// </summary>
	private UIExpBookUseControl ExpBookUseControl()
	{
		UIExpBookUseControl result = null;
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			result = MonoSingleton<UIHallManager>.GetInstance().ExpBookUseControl;
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			result = Singleton<UIFamilyManagerRegister>.GetInstance().ExpBookUseControl;
		}
		return result;
	}

	/// <summary>
	/// Looks the control up on every call and returns null when the top state is neither the hall
	/// nor the family map.
	/// </summary>
	private UITeammateItemDungeonControl TeammateItemDungeonControl()
	{
		UITeammateItemDungeonControl result = null;
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
		{
			result = MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl;
		}
		else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
		{
			result = Singleton<UIFamilyManagerRegister>.GetInstance().teammateItemDungeonControl;
		}
		return result;
	}

	/// <summary>
	/// Hides the dungeon button only while the family map is the top state; otherwise it leaves the
	/// button as it is.
	/// </summary>
	private void DiableDungeonBtnInFamilyMap()
	{
		if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState && this.dungeonBtn != null)
		{
			this.dungeonBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the particles before stopping them, so a reopened panel does not show particles left
	/// from the last open.
	/// </summary>
	private void OnDisable()
	{
		if (null != this.openEffect)
		{
			this.openEffect.Clear();
			this.openEffect.Stop();
		}
		if (this.mAnimator != null)
		{
			this.mAnimator.enabled = false;
		}
	}

	/// <summary>
	/// Closes the goods panel. A goods index of -1 means the shown goods are no longer in the
	/// backpack, so the whole panel hides; otherwise the open button is offered again.
	/// </summary>
	private void OnModelClick(GameObject go)
	{
		this.goodsPanel.SetActive(false);
		if (BackpackManager.GetInstance().GetGoodsIndex(this.mBaseGood) == -1)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			this.openBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Does not sell anything itself. It asks the tab control to switch to the sell-item view, and
	/// does nothing if Awake found no tab control.
	/// </summary>
	private void SellClickHandle(GameObject go)
	{
		if (this.backPackTabControl != null)
		{
			this.backPackTabControl.SendNotification("tabControlChangeViewType", new object[]
			{
				UIBackPackNotificationConst.ViewType.SellItem
			});
		}
	}

	/// <summary>
	/// Items pass mItemCnt (a piece count or -1), and equipment always passes -1. Other goods types
	/// do nothing.
	/// </summary>
	private void DungeonClickHandle(GameObject go)
	{
		if (this.mBaseGood == null)
		{
			return;
		}
		if (this.mBaseGood.goodsType == BaseGoods.GoodsType.ITEM)
		{
			this.TeammateItemDungeonControl().controlEnabled = true;
			this.TeammateItemDungeonControl().RefreshItem(this.mBaseGood, this.mItemCnt);
		}
		else if (this.mBaseGood.goodsType == BaseGoods.GoodsType.EQUIPMENT)
		{
			this.TeammateItemDungeonControl().controlEnabled = true;
			this.TeammateItemDungeonControl().RefreshItem(this.mBaseGood, -1);
		}
	}

	/// <summary>
	/// Resets the per-goods state first (count, open and dungeon buttons), so state from the
	/// previously shown goods does not carry over. The help-currency branch is a separate if; the
	/// type checks after it do not match that type, so only the border and sell button updates
	/// follow.
	/// </summary>
	public void Refresh(BaseGoods baseGoods)
	{
		if (baseGoods == null)
		{
			return;
		}
		bool pieced = false;
		this.mItemCnt = -1;
		this.openBtn.SetActive(false);
		if (null != this.dungeonBtn)
		{
			this.dungeonBtn.SetActive(false);
		}
		this.mBaseGood = baseGoods;
		if (baseGoods.goodsType == BaseGoods.GoodsType.HelpGong)
		{
			this.nameLabel.text = baseGoods.name;
			this.descLabel.text = null;
			// The help-currency count comes from FamilyShopManager rather than from the goods
			// object's num.
			this.numLabel.text = string.Format(Localization.instance.Get("GetNum"), Singleton<FamilyShopManager>.GetInstance().mHelpGongNum.ToString());
			this.costLabel.text = Localization.instance.Get("CanNotSellItem");
			this.icon.mainTexture = baseGoods.GetIconTextrue();
			this.clearAttributeData();
		}
		if (baseGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
		{
			Equipment equipment = baseGoods as Equipment;
			if (equipment != null)
			{
				this.nameLabel.text = equipment.name;
				// The description is converted from the config's byte field; it is empty when
				// there is no config.
				this.descLabel.text = ((equipment.data != null) ? StringHelper.BytesToString(equipment.data.szDesc) : string.Empty);
				this.numLabel.text = string.Format(Localization.instance.Get("GetNum"), baseGoods.num.ToString());
				this.costLabel.text = Localization.instance.Get("CanNotSellItem");
				this.icon.mainTexture = equipment.GetIconTextrue();
				if (this.dungeonBtn != null)
				{
					this.dungeonBtn.SetActive(true);
				}
				this.showAttributeData(equipment);
			}
		}
		else if (baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
		{
			BaseItem baseItem = baseGoods as BaseItem;
			if (baseItem != null)
			{
				pieced = baseItem.isPieced;
				this.nameLabel.text = baseItem.name;
				this.descLabel.text = ((baseItem.data != null) ? StringHelper.BytesToString(baseItem.data.szDesc) : string.Empty);
				// The count shown is the backpack's total for this id, not the goods object's own
				// num.
				this.numLabel.text = string.Format(Localization.instance.Get("GetNum"), BackpackManager.GetInstance().GetBaseItemNum(baseItem.id).ToString());
				this.costLabel.text = ((baseItem.data != null) ? baseItem.data.iSalePrice.ToString() : string.Empty);
				this.icon.mainTexture = baseItem.GetIconTextrue();
				if (this.dungeonBtn != null)
				{
					this.dungeonBtn.SetActive(baseItem.data.bCanDungeonDrop == 1);
				}
				PkgData.ItemType itemType = baseItem.itemType;
				switch (itemType)
				{
				case PkgData.ItemType.EQUIP_PIECE:
				{
					// Finds the equipment this piece builds. When there is none, the icon is
					// hidden and the method returns early, so the border and sell button keep
					// their previous state.
					PkgData.EquipDetailConf equipConf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)baseItem.id);
					if (equipConf == null)
					{
						this.icon.gameObject.SetActive(false);
						this.nameLabel.text = baseItem.name;
						return;
					}
					this.mItemCnt = equipConf.iPieceNum;
					string idText = baseItem.id.ToString();
					if (!string.IsNullOrEmpty(idText))
					{
						ssLogger.Log(idText.Substring(1, 1));
						ssLogger.Log(idText.Substring(0, 1));
						// Attribute rows change only when the id's first decimal digit is 1. For
						// example, id 10234 gives "1" and shows the built equipment's stats, while
						// id 20234 leaves the rows untouched.
						if (int.Parse(idText.Substring(0, 1)) == 1)
						{
							this.showAttributeData(BaseGoodsUtil.CreateEquipment((uint)equipConf.wID));
						}
					}
					break;
				}
				// Types with nothing extra to show clear the attribute rows, so rows from a
				// previously shown equipment do not linger.
				case PkgData.ItemType.HAIROIL:
				case PkgData.ItemType.SKIN_COLOR:
					this.clearAttributeData();
					break;
				// Chests, exp books, limited-time spirit items and leader exp items get the open
				// button; OpenClickHandle has a branch for each.
				case PkgData.ItemType.TREASURE_CHEST:
					this.openBtn.SetActive(true);
					this.clearAttributeData();
					break;
				case PkgData.ItemType.EXPBOOK:
					this.openBtn.SetActive(true);
					this.clearAttributeData();
					break;
				case PkgData.ItemType.SPIRITITEM_LIMITEDTIME:
					this.openBtn.SetActive(true);
					this.clearAttributeData();
					break;
				case PkgData.ItemType.LEADER_USE_EXPITEM:
					this.openBtn.SetActive(true);
					this.clearAttributeData();
					break;
				case PkgData.ItemType.ADDTIMES_ITEM:
					this.clearAttributeData();
					break;
				default:
					this.clearAttributeData();
					break;
				}
			}
		}
		// pieced is set only for pieced items and is passed to the border as its first flag.
		this.baseGoodsBorder.Formart(pieced, baseGoods.GetQuality());
		// Selling is offered only for items whose config iCanSell is 1. Equipment and help
		// currency always hide the button.
		if (this.selllButton != null && this.mBaseGood.goodsType == BaseGoods.GoodsType.ITEM && ((BaseItem)this.mBaseGood).data.iCanSell == 1)
		{
			this.selllButton.SetActive(true);
		}
		else if (this.selllButton != null)
		{
			this.selllButton.SetActive(false);
		}
	}

	/// <summary>
	/// Hides every row, then repositions the grid so the list collapses.
	/// </summary>
	private void clearAttributeData()
	{
		for (int i = 0; i < this.propertyLabels.Length; i++)
		{
			this.propertyLabels[i].item.SetActive(false);
		}
		this.propertyList.Reposition();
	}

	/// <summary>
	/// Returns without touching the rows when there is no equipment or config, so the rows keep
	/// their previous state. Each value is the equipment's computed value for the property, rounded
	/// to one decimal.
	/// </summary>
	private void showAttributeData(Equipment equipment)
	{
		if (equipment == null || equipment.data == null)
		{
			return;
		}
		// row is the next free row in propertyLabels and is shared by both loops, so main
		// properties fill the first rows and secondary ones follow. There is no bound check, so
		// there must be at least as many rows as non-zero entries in MainProp and SlaveProp
		// together.
		int row = 0;
		int count = 0;
		count = equipment.data.MainProp.Length;
		for (int i = 0; i < count; i++)
		{
			if (equipment.data.MainProp[i] != 0)
			{
				// The config holds a property id. It is mapped to a fight property type, and that
				// type is used for the name and for the value lookup.
				BattleEnum.FightProType propType = Equipment.GetProTypeByDataId((uint)equipment.data.MainProp[i]);
				string fightProTypeString = Equipment.GetFightProTypeString(propType);
				float value = (float)Math.Round(equipment.GetPro(propType), 1);
				this.propertyLabels[row].title.text = fightProTypeString + " +";
				this.propertyLabels[row].preLabel.text = value.ToString();
				if (this.mTargetEquipment != null && null != this.propertyLabels[row].postLabel)
				{
					float targetValue = (float)Math.Round(this.mTargetEquipment.GetPro(propType), 1);
					this.propertyLabels[row].postLabel.text = targetValue.ToString();
				}
				this.propertyLabels[row].item.SetActive(true);
				row++;
			}
		}
		count = equipment.data.SlaveProp.Length;
		for (int j = 0; j < count; j++)
		{
			if (equipment.data.SlaveProp[j] != 0)
			{
				BattleEnum.FightProType propType = Equipment.GetProTypeByDataId((uint)equipment.data.SlaveProp[j]);
				string title = Equipment.GetFightProTypeString(propType) + " +";
				float value = (float)Math.Round(equipment.GetPro(propType), 1);
				// Percentage properties are scaled down by 100 and rounded to two decimals. For
				// example, 1250 becomes 12.5 and shows as "12.5%". Main properties never use this
				// format.
				bool isPercentage = Character.IsPrecentage(propType);
				this.propertyLabels[row].title.text = title;
				if (isPercentage)
				{
					this.propertyLabels[row].preLabel.text = Math.Round(value / 100f, 2) + "%";
				}
				else
				{
					this.propertyLabels[row].preLabel.text = value.ToString();
				}
				if (this.mTargetEquipment != null && null != this.propertyLabels[row].postLabel)
				{
					float targetValue = (float)Math.Round(this.mTargetEquipment.GetPro(propType), 1);
					if (isPercentage)
					{
						this.propertyLabels[row].postLabel.text = Math.Round(targetValue / 100f, 2) + "%";
					}
					else
					{
						this.propertyLabels[row].postLabel.text = targetValue.ToString();
					}
				}
				this.propertyLabels[row].item.SetActive(true);
				row++;
			}
		}
		// Hides every row after the last one filled, so rows from a longer previous list do not
		// stay visible.
		count = this.propertyLabels.Length;
		for (int k = row; k < count; k++)
		{
			this.propertyLabels[k].item.SetActive(false);
		}
		this.propertyList.Reposition();
	}

	/// <summary>
	/// Returns for goods that are not a BaseItem. itemData is fetched once but only the add-times
	/// branch uses it.
	/// </summary>
	private void OpenClickHandle(GameObject go)
	{
		BaseItem baseItem = this.mBaseGood as BaseItem;
		if (baseItem == null)
		{
			return;
		}
		PkgData.ItemPropertyConf itemData = Singleton<ItemDataManager>.GetInstance().GetItemData(baseItem.id);
		if (baseItem.itemType == PkgData.ItemType.TREASURE_CHEST)
		{
			string reason = string.Empty;
			// CheckUseable tests level, profession and quality. On failure, its reason is shown as
			// a 1.5 second tip.
			if (this.CheckUseable(ref reason))
			{
				this.RequestUseChest();
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason, null, 1.5f, false);
			}
		}
		else if (baseItem.itemType == PkgData.ItemType.EXPBOOK)
		{
			if (this.ExpBookUseControl() != null)
			{
				this.ExpBookUseControl().Show(baseItem, new UIExpBookUseControl.ExpBookUseControlEvent(this.BackFromExpBookUseControl));
			}
		}
		else if (baseItem.itemType == PkgData.ItemType.SPIRITITEM_LIMITEDTIME)
		{
			string reason = string.Empty;
			if (this.CheckUseable(ref reason))
			{
				this.RequestUseItem();
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason, null, 1.5f, false);
			}
		}
		else if (baseItem.itemType == PkgData.ItemType.LEADER_USE_EXPITEM)
		{
			// CheckLeaderMaxLevel shows its own tip when it fails. After it passes, only the level
			// floor is checked here; profession and quality are not.
			if (this.CheckLeaderMaxLevel())
			{
				string tip = string.Empty;
				if (!baseItem.CheckLvLimitEnable(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level))
				{
					tip = Localization.instance.Get("UseItemLevelLimit", new object[]
					{
						baseItem.data.wUseLvLowLimit
					});
					MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, 1.5f, false);
				}
				else
				{
					UILevelUpControl levelUpControl = MonoSingleton<UICommonManager>.GetInstance().levelUpControl;
					if (null != levelUpControl)
					{
						// The snapshot is taken before the request, so the response handler can
						// show the properties before and after the exp gain.
						levelUpControl.SyncUnlock();
						this.cacheFromData = levelUpControl.CreatePropertyData();
					}
					this.RequestUseItem();
				}
			}
		}
		else if (baseItem.itemType == PkgData.ItemType.ADDTIMES_ITEM)
		{
			string reason = string.Empty;
			if (this.CheckUseable(ref reason))
			{
				// UseEffectParam[0] selects the branch: 1 sends extPara 151, while 2 and 3 send 0.
				// Any other value sends nothing and does not lock the screen.
				uint extPara = 151u;
				if (itemData != null && itemData.UseEffectParam[0] == 1)
				{
					MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy, "UseItemTips", false);
					PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_USE_ADDTIMES_ITEM_REQ);
					PkgCS.CSUseAddTimesItemReq req = pkg.stBody.stCSUseAddTimesItemReq;
					req.dwItemId = baseItem.data.wID;
					req.dwExtPara = extPara;
					req.dwCnt = 1u;
					MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, new CSMsgDelegate(this.OnRequestUseAddTimeItemRes), false, null);
				}
				else if (itemData != null && itemData.UseEffectParam[0] == 2)
				{
					MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy, "UseItemTips", false);
					PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_USE_ADDTIMES_ITEM_REQ);
					PkgCS.CSUseAddTimesItemReq req = pkg.stBody.stCSUseAddTimesItemReq;
					req.dwItemId = baseItem.data.wID;
					req.dwExtPara = 0u;
					req.dwCnt = 1u;
					MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, new CSMsgDelegate(this.OnRequestUseAddTimeItemRes), false, null);
				}
				else if (itemData != null && itemData.UseEffectParam[0] == 3)
				{
					MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy, "UseItemTips", false);
					PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_USE_ADDTIMES_ITEM_REQ);
					PkgCS.CSUseAddTimesItemReq req = pkg.stBody.stCSUseAddTimesItemReq;
					req.dwItemId = baseItem.data.wID;
					req.dwExtPara = 0u;
					req.dwCnt = 1u;
					MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, new CSMsgDelegate(this.OnRequestUseAddTimeItemRes), false, null);
				}
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason, null, 1.5f, false);
			}
		}
	}

	/// <summary>
	/// Unlocks the screen before checking anything, so the lock from OpenClickHandle ends whatever
	/// the outcome. The body is read only when the call succeeded and the header carries the
	/// expected command id.
	/// </summary>
	private void OnRequestUseAddTimeItemRes(CSMsgResult result, PkgCS.CSPKG msg)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 2339u)
		{
			PkgCS.CSUseAddTimesItemRes stCSUseAddTimesItemRes = msg.stBody.stCSUseAddTimesItemRes;
			if (stCSUseAddTimesItemRes == null)
			{
				ssLogger.LogError("res is null");
				return;
			}
			if (stCSUseAddTimesItemRes.iResult == 0)
			{
				this.openBtn.SetActive(false);
				if (this.mBaseGood != null)
				{
					// The backpack is updated locally by one unit, and the goods object's num is
					// then reloaded from the backpack.
					BackpackManager.GetInstance().RemoveBaseItem(this.mBaseGood.id, 1u);
					this.mBaseGood.num = BackpackManager.GetInstance().GetBaseItemNum(this.mBaseGood.id);
				}
				if (this.backPackCollectionControl != null)
				{
					this.backPackCollectionControl.RefreshData();
					this.backPackCollectionControl.RefreshBag(true);
				}
				// Refresh again while units remain; otherwise hide the panel.
				if (this.mBaseGood != null && this.mBaseGood.num != 0u)
				{
					this.Refresh(this.mBaseGood);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
				this.mGoodsGrid.Reposition();
				this.mGoodsGridLess.Reposition();
				BaseItem baseItem = this.mBaseGood as BaseItem;
				if (baseItem != null && baseItem.data != null && baseItem.itemType == PkgData.ItemType.ADDTIMES_ITEM)
				{
					// Local counters are raised to match the grant, keyed by the dwExtPara the
					// server returned. A missing hard-dungeon entry is created with zeros. For
					// example, with UseEffectParam[1] = 2 and no entry, both wTodayBuyCnt and
					// dwTotalLeftBoughtCnt go from 0 to 2.
					if (baseItem.data.UseEffectParam[0] == 1)
					{
						string tip = string.Format("增加困难关卡{0}可打次数{1}", stCSUseAddTimesItemRes.dwExtPara, baseItem.data.UseEffectParam[1]);
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, 1.5f, false);
						PkgCS.DougeonTryTimesItem tryTimesItem = Singleton<DiamondConsumeMgr>.GetInstance().GetHardDungeonTryTimes(stCSUseAddTimesItemRes.dwExtPara);
						if (tryTimesItem == null)
						{
							tryTimesItem = new PkgCS.DougeonTryTimesItem();
							tryTimesItem.wDougeonID = (ushort)stCSUseAddTimesItemRes.dwExtPara;
							tryTimesItem.wTimes = 0;
							tryTimesItem.wTodayBuyCnt = 0;
							tryTimesItem.dwTotalLeftBoughtCnt = 0u;
							Singleton<DiamondConsumeMgr>.GetInstance().mHardDungeonTryTimesDic[stCSUseAddTimesItemRes.dwExtPara] = tryTimesItem;
						}
						tryTimesItem.wTodayBuyCnt += (ushort)baseItem.data.UseEffectParam[1];
						tryTimesItem.dwTotalLeftBoughtCnt += (uint)baseItem.data.UseEffectParam[1];
					}
					else if (baseItem.data.UseEffectParam[0] == 2)
					{
						string tip = string.Format("增加竞技场可打次数{1}", stCSUseAddTimesItemRes.dwExtPara, baseItem.data.UseEffectParam[1]);
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, 1.5f, false);
						// The arena's remaining challenge count grows by UseEffectParam[1]
						// locally.
						Singleton<ArenaMgrHolder>.GetInstance().GetArenaMgr().selfArenaPlayer.remainChallengeCnt += (ushort)baseItem.data.UseEffectParam[1];
					}
					else if (baseItem.data.UseEffectParam[0] == 3)
					{
						string tip = string.Format("增加武神竞技场可打次数{1}", stCSUseAddTimesItemRes.dwExtPara, baseItem.data.UseEffectParam[1]);
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, 1.5f, false);
						Singleton<ArenaMgrHolder>.GetInstance().GetWheelArenaMgr().selfArenaPlayer.remainChallengeCnt += (ushort)baseItem.data.UseEffectParam[1];
					}
				}
			}
			else
			{
				// The error text key is built from the result code; for example, code 5 gives
				// "UseItemError_5".
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("UseItemError_" + stCSUseAddTimesItemRes.iResult));
			}
		}
	}

	/// <summary>
	/// Returns true only while the leader is below the configured maximum level. At or above it,
	/// the method shows a tip and returns false.
	/// </summary>
	public bool CheckLeaderMaxLevel()
	{
		uint level = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level;
		uint maxLevel = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(PkgCS.CONF_CONSTANT_VALUE_ID_MACRO.LEADER_LEVEL_MAX_LIMIT);
		if (level < maxLevel)
		{
			return true;
		}
		string tip = Localization.instance.Get("UseLeaderLevelLimit");
		MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, 1.5f, false);
		return false;
	}

	/// <summary>
	/// The checks run in order, and the first failure sets reason. If the cast fails, the method
	/// returns false without setting reason, so callers show whatever reason they passed in.
	/// </summary>
	private bool CheckUseable(ref string reason)
	{
		if (this.mBaseGood == null || this.mBaseGood.goodsType != BaseGoods.GoodsType.ITEM)
		{
			reason = Localization.instance.Get("UseItemNotItem");
			return false;
		}
		BaseItem baseItem = this.mBaseGood as BaseItem;
		if (baseItem == null)
		{
			return false;
		}
		if (!baseItem.CheckLvLimitEnable(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level))
		{
			reason = Localization.instance.Get("UseItemLevelLimit", new object[]
			{
				baseItem.data.wUseLvLowLimit
			});
			return false;
		}
		if (!baseItem.CheckProfressionLimitEnable(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.ProfessionType))
		{
			reason = Localization.instance.Get("UseItemProfessionLimit");
			return false;
		}
		if (!baseItem.CheckQualityLimitEnable(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.QualityType))
		{
			reason = Localization.instance.Get("UseItemQualityLimit");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Requests the use of one unit under a screen lock that OnRequestUseItemRes releases. The cast
	/// relies on OpenClickHandle having confirmed that mBaseGood is a BaseItem.
	/// </summary>
	private void RequestUseItem()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy, "UseItemTips", false);
		PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_ITEM_USE_REQ);
		PkgCS.CSItemUseReq stCSItemUseReq = pkg.stBody.stCSItemUseReq;
		stCSItemUseReq.iCount = 1;
		stCSItemUseReq.ItemId[0] = ((BaseItem)this.mBaseGood).data.wID;
		MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, new CSMsgDelegate(this.OnRequestUseItemRes), false, null);
	}

	/// <summary>
	/// Same flow as the add-times response: unlock, check the command id, remove one unit, then
	/// refresh or hide. Result 11263 shows a use-limit tip, 1004 shows nothing, and any other
	/// non-zero code shows a message box.
	/// </summary>
	private void OnRequestUseItemRes(CSMsgResult result, PkgCS.CSPKG msg)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 603u)
		{
			PkgCS.CSItemUseRes stCSItemUseRes = msg.stBody.stCSItemUseRes;
			if (stCSItemUseRes == null)
			{
				ssLogger.LogError("res is null");
				return;
			}
			if (stCSItemUseRes.iResult == 0)
			{
				this.openBtn.SetActive(false);
				if (this.mBaseGood != null)
				{
					BackpackManager.GetInstance().RemoveBaseItem(this.mBaseGood.id, 1u);
					this.mBaseGood.num = BackpackManager.GetInstance().GetBaseItemNum(this.mBaseGood.id);
				}
				if (this.backPackCollectionControl != null)
				{
					this.backPackCollectionControl.RefreshData();
					this.backPackCollectionControl.RefreshBag(true);
				}
				if (this.mBaseGood != null && this.mBaseGood.num != 0u)
				{
					this.Refresh(this.mBaseGood);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
				this.mGoodsGrid.Reposition();
				this.mGoodsGridLess.Reposition();
				BaseItem baseItem = this.mBaseGood as BaseItem;
				if (baseItem != null && baseItem.data != null)
				{
					if (baseItem.itemType == PkgData.ItemType.SPIRITITEM_LIMITEDTIME)
					{
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UseItemSuccessGetHeart", new object[]
						{
							baseItem.name,
							baseItem.data.UseEffectParam[0].ToString()
						}), null, 1.5f, false);
					}
					else if (baseItem.itemType == PkgData.ItemType.LEADER_USE_EXPITEM)
					{
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UseItemSuccessLeaderGetExp", new object[]
						{
							baseItem.data.UseEffectParam[0].ToString()
						}), null, 1.5f, false);
						// The exp is added locally. The level-up panel then shows before and after
						// properties, but only when both snapshots exist, which needs
						// levelUpControl to have been present when the request was made.
						MonoSingleton<CharacterManager>.GetInstance().AddExp(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, (uint)baseItem.data.UseEffectParam[0], false);
						UILevelUpControl levelUpControl = MonoSingleton<UICommonManager>.GetInstance().levelUpControl;
						if (null != levelUpControl)
						{
							levelUpControl.SyncUnlock();
							UILevelUpControl.PropertyData propertyData = levelUpControl.CreatePropertyData();
							if (this.cacheFromData != null && propertyData != null)
							{
								levelUpControl.Refresh(this.cacheFromData, propertyData);
								levelUpControl.Show(null);
							}
						}
					}
				}
			}
			else if (stCSItemUseRes.iResult == 11263)
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UseItemError_USE_LIMIT"), null, 1.5f, false);
			}
			else if (stCSItemUseRes.iResult != 1004)
			{
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("UseItemError_" + stCSItemUseRes.iResult));
			}
		}
	}

	/// <summary>
	/// Sends the chest's resource id under a screen lock that OnRequestUseChestRes releases.
	/// </summary>
	private void RequestUseChest()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy, "OpenTreasureTips", false);
		PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMD_OPEN_TREASURE_CHEST_REQ);
		PkgCS.CSOpenTreasureChestReq csOpenTreasureChestReq = pkg.stBody.stCSOpenTreasureChestReq;
		csOpenTreasureChestReq.dwChestResID = ((BaseItem)this.mBaseGood).data.wID;
		MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, new CSMsgDelegate(this.OnRequestUseChestRes), false, null);
	}

	/// <summary>
	/// On success, removes one unit and calls RefreshUseChest instead of RefreshBag. Visibility is
	/// first set by whether the goods are still in the backpack; then Refresh runs if the goods
	/// object still reports a non-zero num, and otherwise the panel hides.
	/// </summary>
	private void OnRequestUseChestRes(CSMsgResult result, PkgCS.CSPKG msg)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 742u)
		{
			PkgCS.CSOpenTreasureChestRes stCSOpenTreasureChestRes = msg.stBody.stCSOpenTreasureChestRes;
			if (stCSOpenTreasureChestRes == null)
			{
				ssLogger.LogError("res is null");
				return;
			}
			if (stCSOpenTreasureChestRes.iResult == 0)
			{
				if (this.mBaseGood != null)
				{
					BackpackManager.GetInstance().RemoveBaseItem(this.mBaseGood.id, 1u);
				}
				if (this.backPackCollectionControl != null)
				{
					this.backPackCollectionControl.RefreshData();
					this.backPackCollectionControl.RefreshUseChest();
				}
				if (BackpackManager.GetInstance().GetGoodsIndex(this.mBaseGood) == -1)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					this.openBtn.SetActive(true);
				}
				if (this.mBaseGood != null && this.mBaseGood.num != 0u)
				{
					this.Refresh(this.mBaseGood);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
				// The award display comes from the family manager on the family map and from the
				// hall register otherwise. It receives 0, the award list and the award count, in
				// that order.
				UIBaseControl awardShowControl = (!(MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)) ? Singleton<UIHallManagerRegister>.GetInstance().awardShowControl : MonoSingleton<UIFamilyManager>.GetInstance().awardShowControl;
				awardShowControl.CustomMethod(new object[]
				{
					0,
					stCSOpenTreasureChestRes.astAwardList,
					stCSOpenTreasureChestRes.iAwardNum
				});
			}
			else
			{
				// Result 10900 has its own message. Any other failure code builds a
				// "UseChestError_" key.
				if (stCSOpenTreasureChestRes.iResult == 10900)
				{
					MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DungeonDeny"));
					return;
				}
				MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("UseChestError_" + stCSOpenTreasureChestRes.iResult));
			}
		}
	}

	/// <summary>
	/// Switches the Animator off and resets both grid parents to unit scale, so the grids stay full
	/// size whatever scale the animation ended on.
	/// </summary>
	public void AnimationCompleteHandler()
	{
		this.mAnimator.enabled = false;
		if (this.mGoodsGrid != null && this.mGoodsGrid.transform.parent != null)
		{
			this.mGoodsGrid.transform.parent.localScale = Vector3.one;
		}
		if (this.mGoodsGridLess != null && this.mGoodsGridLess.transform.parent != null)
		{
			this.mGoodsGridLess.transform.parent.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Callback given to the exp-book dialog. It refreshes the panel; the collection data is
	/// reloaded only when no units remain, and the bag view is always refreshed.
	/// </summary>
	private void BackFromExpBookUseControl()
	{
		this.Refresh(this.mBaseGood);
		if (this.backPackCollectionControl != null)
		{
			if (BackpackManager.GetInstance().GetBaseItemNum(this.mBaseGood.id) == 0u)
			{
				this.backPackCollectionControl.RefreshData();
			}
			this.backPackCollectionControl.RefreshBag(true);
		}
	}

	/// <summary>
	/// Coroutine that plays one award presentation per call. Past the end of either list, it clears
	/// both lists, offers the open button again if the goods are still in the backpack, and unlocks
	/// the screen. Otherwise it locks the screen transparently, waits half a second, and plays the
	/// character action; the end callback then starts the next step.
	/// </summary>
	private IEnumerator PlayEffect(int index)
	{
		if (this.baseGoods.Count <= index || this.displayTypes.Count <= index)
		{
			this.baseGoods.Clear();
			this.displayTypes.Clear();
			if (BackpackManager.GetInstance().GetGoodsIndex(this.mBaseGood) != -1)
			{
				this.openBtn.SetActive(true);
			}
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, string.Empty, false);
			yield return new WaitForSeconds(0.5f);
			switch (this.displayTypes[index])
			{
			case BaseGoodsUtil.SpecialAwardDisplayType.Decomposed:
				MonoSingleton<CharacterManager>.GetInstance().PlayNewCharacterAction((ushort)this.baseGoods[index].id, base.transform, 300, new System.Action(this.PlayDecomposeCharacterEnd), null);
				break;
			case BaseGoodsUtil.SpecialAwardDisplayType.NEW_CHARACTER:
				MonoSingleton<CharacterManager>.GetInstance().PlayNewCharacterAction((ushort)this.baseGoods[index].id, base.transform, 300, new System.Action(this.PlayNewCharacterEnd), null);
				break;
			}
		}
	}

	/// <summary>
	/// Unlocks the screen, decomposes the character at currentIndex, then advances and starts the
	/// next presentation.
	/// </summary>
	private void PlayDecomposeCharacterEnd()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		if (this.baseGoods != null && this.currentIndex < this.baseGoods.Count)
		{
			MonoSingleton<CharacterManager>.GetInstance().DecomposeCharacter((ushort)this.baseGoods[this.currentIndex].id);
			this.currentIndex++;
			Boot.StartGlobalCoroutine(this.PlayEffect(this.currentIndex));
		}
	}

	/// <summary>
	/// Does not unlock the screen itself. The next PlayEffect step either locks it again or unlocks
	/// it when the lists are exhausted.
	/// </summary>
	private void PlayNewCharacterEnd()
	{
		this.currentIndex++;
		Boot.StartGlobalCoroutine(this.PlayEffect(this.currentIndex));
	}
}
