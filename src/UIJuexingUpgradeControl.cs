/*
 * Drives the juexing upgrade panel for one Character. Refresh stores the character, and every
 * later redraw reads it: stars, the bless bar, the money cost, the buttons, the attribute
 * comparison, the cost-item grid and the tier icons, all drawn from JuexingManager and from
 * JuexingDataManager config. The upgrade button runs CheckAndDoRequest, which asks
 * JuexingManager.CanUpgrade, locks the screen, records the current level and sends the request.
 * The manager's success, fail, error and info events are subscribed in OnInitialize and removed in
 * OnDispose; they unlock the screen and redraw. A success that leaves IsJuexingFinish true hides
 * the panel and plays an action, and onPlayActionEnd later restores the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Deploy;
using AGE;

public class UIJuexingUpgradeControl : UIBaseCharacterControl
{
	/// <summary>
	/// Tab indices for the three tiers, in the same copper, silver, gold order as the tier max
	/// levels in config.
	/// </summary>
	public enum TabViewType
	{
		COPPER						= 0,
		SILVER						= 1,
		GOLD						= 2,
	}

	#region override

	/// <summary>
	/// Wires the buttons and long presses, hides the exchange panel, finish notice and progress
	/// widgets, and subscribes to JuexingManager events. Each += here has a matching -= in
	/// OnDispose; without it the manager singleton would keep invoking handlers on a disposed
	/// panel.
	/// </summary>
	protected override void OnInitialize()
	{
		_logicModel = MonoSingleton<JuexingManager>.GetInstance();
		backBtn.onClick = DisablePanel;
		if (null != helpBtn)
		{
			helpBtn.onClick = ShowHelpInfo;
		}
		tabBar.StateChangeEvent += TabBarStateChangeHandler;
		// All three tier icons share ShowLevelTipInfo, which tells them apart by the GameObject it
		// is passed. An icon without a UIEventListener gets no tip.
		if (copperTabIcon != null && copperTabIcon.GetComponent<UIEventListener>() != null)
		{
			copperTabIcon.GetComponent<UIEventListener>().onLongPress = ShowLevelTipInfo;
		}
		if (silverTabIcon != null && silverTabIcon.GetComponent<UIEventListener>() != null)
		{
			silverTabIcon.GetComponent<UIEventListener>().onLongPress = ShowLevelTipInfo;
		}
		if (goldTabIcon != null && goldTabIcon.GetComponent<UIEventListener>() != null)
		{
			goldTabIcon.GetComponent<UIEventListener>().onLongPress = ShowLevelTipInfo;
		}
		
		// 消耗物品格子;
		costItemGrids.Initialize();
		goodsInfoCloseBtn.onClick = CloseGoodsInfoPanel;
		goodsFusionItemFusionBtn.onClick = GotoFamilyBuilding;
		// 兑换面板;
		if (null != exchangePanel)
		{
			exchangePanel.gameObject.SetActive(false);
			// Closing the exchange panel runs RefreshAllPanel, so the cost grid is rebuilt from
			// the current backpack counts.
			exchangePanel.onClosePanel = RefreshAllPanel;
		}

		starGrids.Initialize();
		upgradeMoneyBtn.onClick = UpgradeLevelMoneyClickEvent;

		_logicModel.onUpgradeSuccessEvent		+= OnUpgradeSuccess;
		_logicModel.onUpgradeErrorEvent			+= OnUpgradeError;
		_logicModel.onUpgradeFailEvent			+= OnUpgradeFail;
		// onInfoNTF redraws only the stars, bar, cost and buttons, not the attribute list or the
		// cost grid.
		_logicModel.onInfoNTF					+= RefreshUpgradeInfo;

		if (null != juexingFinishNotice)
		{
			juexingFinishNotice.SetActive(false);
		}
		processBar.gameObject.SetActive(false);
		processText.gameObject.SetActive(false);
	}

	protected override void OnIntializeRepeat()
	{
	}

	/// <summary>
	/// Mirrors the subscriptions made in OnInitialize, one for one.
	/// </summary>
	protected override void OnDispose()
	{
		tabBar.StateChangeEvent -= TabBarStateChangeHandler;
		_logicModel.onUpgradeSuccessEvent		-= OnUpgradeSuccess;
		_logicModel.onUpgradeErrorEvent			-= OnUpgradeError;
		_logicModel.onUpgradeFailEvent			-= OnUpgradeFail;
		_logicModel.onInfoNTF					-= RefreshUpgradeInfo;
	}

	#endregion

	#region ui event

	/// <summary>
	/// Closes through UIHallManager, then re-enables the leader info tab control and switches it to
	/// its JUEXING view.
	/// </summary>
	public void DisablePanel(GameObject go)
	{
		MonoSingleton<UIHallManager>.instance.CloseJuexingUpgradeControl();
		MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.controlEnabled = true;
		MonoSingleton<UIHallManager>.instance.leaderInfoTabControl.ChangeViewType(UILeaderInfoTabControl.ViewType.JUEXING);
	}

	/// <summary>
	/// Sets _character for every other refresh method, so it must run before any of them.
	/// </summary>
	public override void Refresh(Character character)
	{
		_character = character;
		RefreshAllPanel();
	}

	public void ShowHelpInfo(GameObject go)
	{
		MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(
			Localization.instance.Get("JuexingHelp"),
			20,
			null
			);
	}
	#endregion 

	#region refresh ui

	private void TabBarStateChangeHandler()
	{
	}

	/// <summary>
	/// Rebuilds the cost grid from GetCostBaseGoodsList. Each non-null goods gets one cell with the
	/// click handler, plus the required amount, the amount owned and a diamond cost. A null list
	/// leaves the grid empty and skips Reposition, and null entries are skipped.
	/// </summary>
	public void RefreshCostItemList()
	{
		costItemGrids.Clear();
		ListView<BaseGoods> costList = _logicModel.GetCostBaseGoodsList(_character);
		if (null != costList)
		{
			for (int index = 0; index < costList.Count; ++index)
			{
				BaseGoods baseGoods = costList[index];
				if (null != baseGoods)
				{
					GameObject itemObj = costItemGrids.InsertAndGetItem();
					UIEventListener listener = itemObj.GetComponent<UIEventListener>();
					if (null != listener)
					{
						listener.onClick = CostItemClickHandler;
					}

					UICommonCostItem costItem = itemObj.GetComponent<UICommonCostItem>();
					if (null != costItem)
					{
						// requestNum keeps the required amount before baseGoods.num is overwritten
						// in place with the backpack count. The same object then carries both
						// numbers into RefreshContent.
						uint requestNum = baseGoods.num;
						uint cost = 0;
						// Only ITEM and EQUIPMENT goods get the owned count and a diamond cost.
						// Any other type keeps num equal to requestNum and a cost of 0.
						if (BaseGoods.GoodsType.ITEM == baseGoods.goodsType)
						{
							baseGoods.num = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(baseGoods.id);
							cost = (baseGoods as BaseItem).GetDiamondCost();
						}
						else if (BaseGoods.GoodsType.EQUIPMENT == baseGoods.goodsType)
						{
							baseGoods.num = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(baseGoods.id, BaseGoods.GoodsType.EQUIPMENT);
							cost = (baseGoods as Equipment).GetDiamondCost();
						}
						costItem.RefreshContent(baseGoods, requestNum, cost);
					}
				}
			}

			costItemGrids.Reposition();
		}
	}

	/// <summary>
	/// Builds one attribute row per FightProType from the buff config for this character's
	/// originalID and roleType at juexingLevel. Effects that are null or have iVal &lt;= 0 are
	/// skipped, and missing config gives an empty list. Percentage types store iVal * 0.0001, so
	/// 250 becomes 0.025; other types keep iVal unchanged.
	/// </summary>
	private ListView<UICommonActorPropList.CommonActorPropDataItem> GetBuffPropUIItemList(uint juexingLevel)
	{
		ListView<UICommonActorPropList.CommonActorPropDataItem> propList = new ListLinqView<UICommonActorPropList.CommonActorPropDataItem>();

		PkgData.JuexingBuff buffConf = Singleton<JuexingDataManager>.GetInstance().GetOneBuffConf(
			(uint)_character.originalID,
			juexingLevel,
			_character.roleType);
		if (null != buffConf)
		{
			for (int index = 0; index < buffConf.astJuexingBuffList.Length; ++index)
			{
				PkgData.JuexingEffect effect = buffConf.astJuexingBuffList[index];
				if (null != effect && effect.iVal > 0)
				{
					bool processed = false;
					for (int innerIndex = 0; innerIndex < propList.Count; ++innerIndex)
					{
						UICommonActorPropList.CommonActorPropDataItem item = propList[innerIndex];
						if (null == item)
						{
							continue;
						}

						// Effects of the same type are summed into one row. For example, flat
						// effects of 100 and 50 give a single row with baseVal 150.
						if (item.type == (BattleEnum.FightProType)effect.dwType)
						{
							//同类型, 相加
							processed = true;
							if (Character.IsPrecentage(item.type))
							{
								item.baseVal += (float)effect.iVal * 0.0001f;
							}
							else
							{
								item.baseVal += (uint)effect.iVal;
							}
						}
					}

					if (false == processed)
					{
						UICommonActorPropList.CommonActorPropDataItem item = new UICommonActorPropList.CommonActorPropDataItem();
						item.type = (BattleEnum.FightProType)effect.dwType;
						if (Character.IsPrecentage(item.type))
						{
							item.baseVal = (float)effect.iVal * 0.0001f;
						}
						else
						{
							item.baseVal = (uint)effect.iVal;
						}
						propList.Add(item);
					}
				}
			}
		}

		return propList;
	}

	/// <summary>
	/// Starts from the current level's rows in baseVal, then sets additionVal1 to the gain at the
	/// next level. With one effect of a type per level, a current 100 and a next 160 give 60. A
	/// type that exists only at the next level gets a new row holding its full value. With no
	/// next-level config, additionVal1 is not touched.
	/// </summary>
	private void RefreshCharacterPropInfo()
	{
		ListView<UICommonActorPropList.CommonActorPropDataItem> propList = GetBuffPropUIItemList(_character.JuexingLevel);

		PkgData.JuexingBuff nextLevelBuffConf = Singleton<JuexingDataManager>.GetInstance().GetOneBuffConf(
			(uint)_character.originalID,
			(_character.JuexingLevel + 1),
			_character.roleType);
		if (null != nextLevelBuffConf)
		{
			for (int index = 0; index < nextLevelBuffConf.astJuexingBuffList.Length; ++index)
			{
				PkgData.JuexingEffect effect = nextLevelBuffConf.astJuexingBuffList[index];
				if (null != effect && effect.iVal > 0)
				{
					bool processed = false;
					for (int innerIndex = 0; innerIndex < propList.Count; ++innerIndex)
					{
						UICommonActorPropList.CommonActorPropDataItem item = propList[innerIndex];
						if (null == item)
						{
							continue;
						}

						if (item.type == (BattleEnum.FightProType)effect.dwType)
						{
							//同类型, 相加
							processed = true;
							if (Character.IsPrecentage(item.type))
							{
								item.additionVal1 += ((float)effect.iVal * 0.0001f - item.baseVal);
							}
							else
							{
								item.additionVal1 += (uint)effect.iVal - item.baseVal;
							}
						}
					}

					if (false == processed)
					{
						UICommonActorPropList.CommonActorPropDataItem item = new UICommonActorPropList.CommonActorPropDataItem();
						item.type = (BattleEnum.FightProType)effect.dwType;
						if (Character.IsPrecentage(item.type))
						{
							item.additionVal1 = (float)effect.iVal * 0.0001f;
						}
						else
						{
							item.additionVal1 = (uint)effect.iVal;
						}
						propList.Add(item);
					}
				}
			}
		}

		// The local propList shadows the serialized field of the same name, which is why the
		// widget below is reached as this.propList.
		UIPropItemSortCompare comparer = new UIPropItemSortCompare();
		propList.Sort(comparer);

		if (null != this.propList)
		{
			this.propList.RefreshList(propList);
		}
	}

	/// <summary>
	/// Resets all three icons to unselected and ungrayed, then tests JuexingLevel against the tier
	/// max levels from gold downwards. For example, with copper max 10 and silver max 20, level 12
	/// selects silver and grays gold, and level 5 selects copper and grays both silver and gold.
	/// </summary>
	private void RefreshBigLevelIcon()
	{
		copperTabIcon.selectedState.SetActive(false);
		copperTabIcon.unSelectedState.SetActive(true);
		silverTabIcon.selectedState.SetActive(false);
		silverTabIcon.unSelectedState.SetActive(true);
		goldTabIcon.selectedState.SetActive(false);
		goldTabIcon.unSelectedState.SetActive(true);

		copperGrayIcon.SetActive(false);
		silverGrayIcon.SetActive(false);
		goldGrayIcon.SetActive(false);

		if (_character.JuexingLevel >= Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL)
			)
		{
			goldTabIcon.selectedState.SetActive(true);
			goldTabIcon.unSelectedState.SetActive(false);
		}
		else if (_character.JuexingLevel >= Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_SILVERMAXLEVEL)
			)
		{
			goldTabIcon.selectedState.SetActive(true);
			goldTabIcon.unSelectedState.SetActive(false);
		}
		else if (_character.JuexingLevel >= Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_COPPERMAXLEVEL)
			)
		{
			silverTabIcon.selectedState.SetActive(true);
			silverTabIcon.unSelectedState.SetActive(false);

			goldGrayIcon.SetActive(true);
		}
		else
		{
			copperTabIcon.selectedState.SetActive(true);
			copperTabIcon.unSelectedState.SetActive(false);

			silverGrayIcon.SetActive(true);
			goldGrayIcon.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the goods info popup first, so no stale cost cell stays selected once the grid is
	/// cleared and rebuilt.
	/// </summary>
	private void RefreshInfoPanel()
	{
		CloseGoodsInfoPanel(null);
		RefreshCharacterPropInfo();
		RefreshCostItemList();
		RefreshBigLevelIcon();
	}

	/// <summary>
	/// On release (state false) only the tip is hidden. On press, the text is built from the tier
	/// header, then one line per buff at that tier's max level, then a trailing line for gold only.
	/// If go matches no icon, the level stays 0 and the tip lists level-0 buffs with no header.
	/// </summary>
	private void ShowLevelTipInfo(GameObject go, bool state)
	{
		if (false == state)
		{
			MonoSingleton<UICommonManager>.GetInstance().pressTipControl.HideTip();
			return;
		}

		uint juexingLevel = 0;
		string tip = string.Empty;
		if (go == copperTabIcon.gameObject)
		{
			juexingLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
				PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_COPPERMAXLEVEL);
			tip = tip + Localization.instance.Get("JuexingTipCopperHead") + "\n";
		}
		if (go == silverTabIcon.gameObject)
		{
			juexingLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
				PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_SILVERMAXLEVEL);
			tip = tip + Localization.instance.Get("JuexingTipSilverHead") + "\n";
		}
		if (go == goldTabIcon.gameObject)
		{
			juexingLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
				PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL);
			tip = tip + Localization.instance.Get("JuexingTipGoldHead") + "\n";
		}

		ListView<UICommonActorPropList.CommonActorPropDataItem> propList = GetBuffPropUIItemList(juexingLevel);
		for (int index = 0; index < propList.Count; ++index)
		{
			tip = tip + "\n"
				+ "    " + Equipment.GetFightProTypeString(propList[index].type) + ":";
			if (Character.IsPrecentage(propList[index].type))
			{
				// baseVal is a fraction, so 0.0255 shows as 2.55% after scaling by 100 and
				// rounding to 2 decimals.
				tip = tip + System.Math.Round(propList[index].baseVal * 100.0f, 2) + "%";
			}
			else
			{
				tip = tip + propList[index].baseVal;
			}
		}
		if (go == goldTabIcon.gameObject)
		{
			tip = tip + "\n"
				+ Localization.instance.Get("JuexingTipGoldTail");
		}

		MonoSingleton<UICommonManager>.GetInstance().pressTipControl.ShowTip(
			tip,
			go.transform.position,
			Vector3.zero,
			UIWidget.Pivot.TopRight,
			20,
			Vector2.zero,
			new Color());
	}

	/// <summary>
	/// Deselects the other cells, marks this one, and shows its goods in the info panel. The fusion
	/// button is hidden first so it cannot survive from an earlier selection, then shown only for
	/// goods that IsJuexingFusionOutputItem reports. _currentCostItem is kept so
	/// CloseGoodsInfoPanel can deselect the cell.
	/// </summary>
	public void CostItemClickHandler(GameObject go)
	{
		_currentCostItem = go.GetComponent<UICommonCostItem>();
		if (null != _currentCostItem)
		{
			BaseGoods baseGoods = _currentCostItem.data;
			costItemGrids.SetAllUnselected();
			_currentCostItem.selected = true;
			goodsFusionItemFusionBtn.gameObject.SetActive(false);
			if (null != goodsInfoPanel)
			{
				goodsInfoPanel.gameObject.SetActive(true);
				goodsInfoPanel.Refresh(baseGoods);
			}
			if (_logicModel.IsJuexingFusionOutputItem(baseGoods.id))
			{
				goodsFusionItemFusionBtn.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// go is ignored, which lets RefreshInfoPanel call this with null.
	/// </summary>
	private void CloseGoodsInfoPanel(GameObject go)
	{
		goodsInfoPanel.gameObject.SetActive(false);
		goodsFusionItemFusionBtn.gameObject.SetActive(false);
		if (null != _currentCostItem)
		{
			_currentCostItem.selected = false;
			_currentCostItem = null;
		}
	}

	/// <summary>
	/// With a family, this closes the panel and opens the family liveness view. Without one, it
	/// shows a tip and stays here.
	/// </summary>
	private void GotoFamilyBuilding(GameObject go)
	{
		if (Singleton<FamilyManager>.GetInstance().HasFamily())
		{
			MonoSingleton<UIHallManager>.GetInstance().CloseJuexingUpgradeControl();
			MonoSingleton<FamilyMapManager>.GetInstance().ReturnFamily(UIFamilyManagerViewType.FAMILY_VIEW_LIVENESS);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
				Localization.instance.Get("JuexingFusionJumpErrorNoFamily"),
				null);
		}
	}

	/// <summary>
	/// When the exchange panel later closes, its onClosePanel, set in OnInitialize, redraws this
	/// panel.
	/// </summary>
	private void OpenExchangePanel(GameObject go)
	{
		if (null != exchangePanel)
		{
			exchangePanel.gameObject.SetActive(true);
			exchangePanel.RefreshAndShowPanel();
		}
	}

	/// <summary>
	/// Full redraw, used by Refresh, upgrade success and fail, and exchange close.
	/// </summary>
	private void RefreshAllPanel()
	{
		RefreshUpgradeInfo();
		RefreshInfoPanel();
	}

	/// <summary>
	/// Total stars is the width of the current tier and filled stars is the progress into it. For
	/// example, with copper 10, silver 20 and level 13, there are 10 stars and 3 are filled. Config
	/// must keep copper &lt;= silver &lt;= gold, or the uint subtractions wrap before the int cast.
	/// </summary>
	private void RefreshStarList()
	{
		uint goldLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL);
		uint silverLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_SILVERMAXLEVEL);
		uint copperLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_COPPERMAXLEVEL);
		int totalStarNum = 10;
		int finishStarNum = 0;
		if (_character.JuexingLevel >= silverLevel)
		{	//金星
			totalStarNum = (int)(goldLevel - silverLevel);
			finishStarNum = (int)(_character.JuexingLevel - silverLevel);
			starGrids.RefreshAllStars(totalStarNum, finishStarNum);
			starGrids.gameObject.SetActive(true);
		}
		else if (_character.JuexingLevel >= copperLevel)
		{	//银星
			totalStarNum = (int)(silverLevel - copperLevel);
			finishStarNum = (int)(_character.JuexingLevel - copperLevel);
			starGrids.RefreshAllStars(totalStarNum, finishStarNum);
			starGrids.gameObject.SetActive(true);
		}
		else
		{
			totalStarNum = (int)copperLevel;
			finishStarNum = (int)_character.JuexingLevel;
			starGrids.RefreshAllStars(totalStarNum, finishStarNum);

			starGrids.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows JuexingBless over GetMaxBlessValue both as text and as a fill fraction, so 30/120
	/// fills 0.25. At exactly the gold max level the text is blanked and the bar is forced full.
	/// </summary>
	private void RefreshProcessBar()
	{
		uint currentBless = _character.JuexingBless;
		uint maxBless = _logicModel.GetMaxBlessValue(_character);
		if (null != processText)
		{
			processText.text = currentBless + "/" + maxBless;
		}
		processBar.sliderFore.fillAmount = (float)currentBless / (float)maxBless;

		if (_character.JuexingLevel == Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL))
		{
			if (null != processText)
			{
				processText.text = string.Empty;
			}
			processBar.sliderFore.fillAmount = 1.0f;
		}
	}

	/// <summary>
	/// Shows the money cost, blanked at exactly the gold max level.
	/// </summary>
	private void RefreshCostValue()
	{
		uint costMoney = _logicModel.GetCostMoney(_character);
		uint costDiamond = _logicModel.GetCostDiamond(_character);

		upgradeMoneyCostLabel.text = costMoney.ToString();
		
		if (_character.JuexingLevel == Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL))
		{
			upgradeMoneyCostLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Re-enables the money button on every redraw, then swaps it for the finish notice at exactly
	/// the gold max level. RefreshProcessBar and RefreshCostValue use the same equality test.
	/// </summary>
	private void RefreshButtons()
	{
		// 升勋按钮;
		UIBaseButton upgradeBtnMoney = upgradeMoneyBtn.GetComponent<UIBaseButton>();
		if (null != upgradeBtnMoney)
		{
			upgradeBtnMoney.SetEnable(true, false);
		}

		if (_character.JuexingLevel == Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(
			PkgCS.JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL))
		{
			if (null != upgradeBtnMoney)
			{
				upgradeBtnMoney.gameObject.SetActive(false);
			}
			if (null != juexingFinishNotice)
			{
				juexingFinishNotice.SetActive(true);
			}
		}
		else
		{
			if (null != upgradeBtnMoney)
			{
				upgradeBtnMoney.gameObject.SetActive(true);
			}
			if (null != juexingFinishNotice)
			{
				juexingFinishNotice.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Also the direct handler for the manager's onInfoNTF event.
	/// </summary>
	private void RefreshUpgradeInfo()
	{
		RefreshStarList();
		RefreshProcessBar();
		RefreshCostValue();
		
		RefreshButtons();
	}
	#endregion 

	#region request
	/// <summary>
	/// Checks CanUpgrade before anything is sent. On success it locks the screen and saves the
	/// current level, so OnUpgradeSuccess can tell a level-up from a bless-only gain. On refusal,
	/// diamond and money shortfalls open an OK/Cancel box with a purchase handler, and any other
	/// code shows errorTips as a bubble tip.
	/// </summary>
	private void CheckAndDoRequest(PkgCS.EJuexingOperationDef opType)
	{
		string errorTips = string.Empty;
		PkgCS.EJuexingErrorCodeDef errorCode = 0;
		if (true == _logicModel.CanUpgrade(opType, _character, out errorCode, out errorTips))
		{
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "JuexingUpgrading");
			// Must be saved before RequestDoUpgrade, because the success handler compares it with
			// the level after the response.
			_beforeJuexingLevel = _character.JuexingLevel;
			_logicModel.RequestDoUpgrade(opType, _character);
		}
		else
		{
			switch (errorCode)
			{
				case PkgCS.EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_DIAMOND:
					{	//引导购买钻石;
						MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(
							errorTips,
							UIMessageBox.Type.OKCancel,
							new UIMessageBox.ConfirmDelegate(ConfirmDiamondHanler));
					}
					break;
				case PkgCS.EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_MONEY:
					{	//引导购买金币;
						MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(
							errorTips,
							UIMessageBox.Type.OKCancel,
							new UIMessageBox.ConfirmDelegate(ConfirmMoneyHanler));
					}
					break;
				default:
					{
						MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(errorTips, null);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Does nothing unless IsServerUnlock passes for HALL_JUEXINGUPGRADE. It then opens the diamond
	/// store if charging is enabled, or shows the NotOpen tip otherwise.
	/// </summary>
	private void ConfirmDiamondHanler(UIMessageBox mb)
	{
		if (true == MonoSingleton<Boot>.GetInstance().IsServerUnlock(PkgCS.ActivityBattleID.HALL_JUEXINGUPGRADE, true))
		{
			if (UIPayShopNotificationConst.isEnableChargeDiamond)
			{
				Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore();
			}
			else
			{
				MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
					Localization.instance.Get("NotOpen"),
					null);
			}
		}
	}

	/// <summary>
	/// Passes the shortfall to DiamondConsumeMgr under the JUEXING consume type.
	/// </summary>
	private void ConfirmMoneyHanler(UIMessageBox mb)
	{
		Singleton<DiamondConsumeMgr>.GetInstance().Consume(
			PkgCS.DiamondConsumeType.DIAMONDCONSUME_JUEXING,
			null);
	}

	/// <summary>
	/// Acts only while UIBaseButton reports itself enabled.
	/// </summary>
	private void UpgradeLevelMoneyClickEvent(GameObject go)
	{
		UIBaseButton btn = go.GetComponent<UIBaseButton>();
		if (null != btn && true == btn.ButtonEnable())
		{
			CheckAndDoRequest(PkgCS.EJuexingOperationDef.EJuexingOperationDef_BUY_BLESS_BY_MONEY);
		}
	}

	/// <summary>
	/// Same flow as the money button, using the diamond operation.
	/// </summary>
	private void UpgradeLevelDiamondClickEvent(GameObject go)
	{
		UIBaseButton btn = go.GetComponent<UIBaseButton>();
		if (null != btn && true == btn.ButtonEnable())
		{
			CheckAndDoRequest(PkgCS.EJuexingOperationDef.EJuexingOperationDef_BUY_BLESS_BY_DIAMOND);
		}
	}

	#endregion 

	#region request handler
	/// <summary>
	/// Reads _character.JuexingLevel as the post-response level: 4 becoming 5 shows the success
	/// tip, and 4 staying 4 shows the bless-only tip. The redraw comes before the animation check,
	/// so the panel is already current when onPlayActionEnd shows it again.
	/// </summary>
	private void OnUpgradeSuccess(PkgCS.CSJuexingRsp rsp)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		if (_beforeJuexingLevel < _character.JuexingLevel)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
				Localization.instance.Get("JuexingUpgradeSuccess"),
				null);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
				Localization.instance.Get("JuexingUpgradeSuccessOnlyBless"),
				null);
		}
		RefreshAllPanel();
		if (_character.IsJuexingFinish())
		{	//自动显示动画效果;
			ShowJuexingAnimation();
		}
	}

	private void OnUpgradeFail(PkgCS.CSJuexingRsp rsp)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
			Localization.instance.Get("JuexingUpgradeFail"),
			null);
		RefreshAllPanel();
	}

	/// <summary>
	/// The max-level error shows the manager's text on its own. Any other code goes through the
	/// JuexingError format with the numeric code appended, as in "(7)". No redraw happens here.
	/// </summary>
	private void OnUpgradeError(int val)
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		if (val == (int)PkgCS.EJuexingErrorCodeDef.ERR_JUEXING_LEVEL_IS_MAX)
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
				MonoSingleton<JuexingManager>.GetInstance().GetErrorStringInfo((PkgCS.EJuexingErrorCodeDef)val, false),
				null);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(
				Localization.instance.Get(
					"JuexingError",
					MonoSingleton<JuexingManager>.GetInstance().GetErrorStringInfo((PkgCS.EJuexingErrorCodeDef)val, false)
					+ "(" + val + ")"),
				null);
		}
	}
	#endregion

	/// <summary>
	/// Sends showAvatarReq for this character's code with chShowFlag 0. The reply is only logged.
	/// </summary>
	private void RequestHideAvt()
	{
		PkgCS.CSPKG csPkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.showAvatarReq);
		PkgCS.CSRoleShowAvatarReq csShowAvatarReq = csPkg.stBody.stCSRoleShowAvatarReq;

		csShowAvatarReq.ullRoleID = _character.code;
		csShowAvatarReq.chShowFlag = 0; //不显示

		SSNetwork.GetInstance().SendCSMsg(ref csPkg, ResponseHideAvt, false);
	}

	/// <summary>
	/// Logs only when the result is Success and the command is showAvatarRes, with an extra log
	/// line on a nonzero iResult. Nothing on screen changes.
	/// </summary>
	private void ResponseHideAvt(CSMsgResult result, PkgCS.CSPKG msg)
	{
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.showAvatarRes)
		{
			PkgCS.CSRoleShowAvatarRes res = msg.stBody.stCSRoleShowAvatarRes;
			ssLogger.Log(string.Format("cmd is {0}, result is {1}" , msg.stHead.dwCmd , res.iResult));

			if (res.iResult != 0)
			{
				ssLogger.Log("切换炫装显示失败");
				return;
			}
		}
	}

	#region Avatar展示

	void InitFallowPosition()
	{
		Transform followPosition = MonoSingleton<UIHallManager>.GetInstance().hallScene.followPosition;
		if (followPosition.childCount > 0)
		{
		}
	}

	/// <summary>
	/// Turns off a shown avatar both locally and on the server, then adds the fashion for the
	/// profession's stJuexing.wClothID to the backpack. Finally it saves the leader and updates the
	/// hall scene model.
	/// </summary>
	void ChangeLeaderAvatar()
	{
		//更换队长时装
		//如果有时装在显示就取消
		PkgData.RoleProfession roleProfession = _character.professionData;

		if (_character.showAvt)
		{
			_character.showAvt = false;
			RequestHideAvt();
		}

		AvatarItemData avatarDataSrc = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData(PkgCS.AvatarPartType.AVATARPARTTYPE_FASHION,
			(uint)_character.professionData.stJuexing.wClothID, _character);

		//时装处理
		MonoSingleton<BackpackManager>.GetInstance().AddAvatar(new AvatarItem(avatarDataSrc));
		MonoSingleton<LeaderCharacterManager>.GetInstance().SaveCurrentLeader();
		if (null != MonoSingleton<UIHallManager>.GetInstance().hallScene)
		{
			MonoSingleton<UIHallManager>.GetInstance().hallScene.UpdateLeaderAvt();
		}
	}

	/// <summary>
	/// Hides this panel, then plays the finish animation. For AVATAR it disables auto-play on the
	/// leader's animation, plays Character_Juexing, and unlocks and reshows at once if no action is
	/// created. Other role types run a coroutine on Boot's global runner, since Unity cannot start
	/// a coroutine on this now-inactive GameObject.
	/// </summary>
	void ShowJuexingAnimation()
	{
		gameObject.SetActive(false);
		if (_character.roleType == Character.RoleType.AVATAR)
		{//主角
			Transform mesh = null;
			mesh = DeployModifer.Instance.GetLeader().transform;
			if (null != mesh)
			{
				MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.RefreshModel(null);
				// This lock is released in onPlayActionEnd, or at once when no action was created.
				MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, string.Empty);
				mesh.animation.playAutomatically = false;
				_lastAction = ActionManager.Instance.PlayAction("Actions/hallscene/Character_Juexing", true, false,
				                                         mesh.gameObject,
				                                        null,
				                                         Camera.main.gameObject,
				                                         gameObject);
				if (null != _lastAction)
				{
					_lastAction.SetRefParam("_Layer", mesh.gameObject.layer);//_Layer参数为作用的层级
				}
				else
				{
					MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
					gameObject.SetActive(true);
				}
			}
		}
		else
		{//伙伴暂时锁屏
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, string.Empty);
			Boot.StartGlobalCoroutine(ShowPetJuexingCoroutine());
		}
	}

	/// <summary>
	/// The clone one level down supplies the previous form's bundle names. Master, prefab and _anim
	/// bundles for both forms load in sequence, and each path is recorded so all of them unload at
	/// the end or on mesh failure. _mesh reuses the existing model when one exists, and _mesh2 is
	/// built from the current character.
	/// </summary>
	IEnumerator ShowPetJuexingCoroutine()
	{
		Character cloneCharactor = _character.Clone(false);
		cloneCharactor.JuexingLevel = _character.JuexingLevel - 1;
		
		List<string> bundleList = new List<string>();
		//英雄Master
		yield return Boot.StartGlobalCoroutine(
			MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundle_HeroMaster)
			);
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundle_HeroMaster));

		//当前形态预制件;
		string srcBundleName = StringHelper.BytesToString(_character.data.szAssetBundle);
		yield return Boot.StartGlobalCoroutine(
			MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundle_HeroPrefab, srcBundleName)
			);
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundle_HeroPrefab, srcBundleName));
		//当前形态的动作oc文件;
		yield return Boot.StartGlobalCoroutine(
			MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundle_HeroActionPrefab, srcBundleName + "_anim")
			);
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundle_HeroActionPrefab, srcBundleName + "_anim"));
		
		//目标形态预制件;
		string tarBundleName = StringHelper.BytesToString(cloneCharactor.data.szAssetBundle);
		yield return Boot.StartGlobalCoroutine(
			MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundle_HeroPrefab, tarBundleName)
			);
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundle_HeroPrefab, tarBundleName));
		//目标形态的动作oc文件;
		yield return Boot.StartGlobalCoroutine(
			MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundle_HeroActionPrefab, tarBundleName + "_anim")
			);
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundle_HeroActionPrefab, tarBundleName + "_anim"));

		Transform parent = MonoSingleton<UIHallManager>.GetInstance().hallScene.followPosition;
		if (null != MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.GetLastModal())
		{
			_mesh = MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.GetLastModal().transform;
		}
		else
		{
			_mesh = CharacterMeshTools.formartMesh(cloneCharactor, 5, parent, parent.gameObject.layer, true, false, false);
		}
		_mesh2 = CharacterMeshTools.formartMesh(_character, 5, parent, parent.gameObject.layer, true ,false,true );
		if (null == _mesh || null == _mesh2)
		{
			BundleMgr.UnloadBundleList(bundleList, false);
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
			gameObject.SetActive(true);
			yield break;
		}
		
		// The Win action path is read before ActorResRef is destroyed and kept for onUpdateMesh.
		_winAniPath = _mesh2.GetComponent<ActorResRef>().GetActionPath("Win");
		GameObject.Destroy(_mesh2.GetComponent<ActorResRef>());

		_lastAction = ActionManager.Instance.PlayAction("Actions/hallscene/Pet_Juexing", true, false,
		                                         _mesh.gameObject,
		                                         _mesh2.gameObject,
												 Camera.main.gameObject,
		                                         gameObject);

		// Waiting for the action's length keeps the bundles loaded while it plays. Without an
		// action, the lock is released and the model refresh and unload still run.
		if (null != _lastAction)
		{
			_lastAction.SetRefParam("_Layer", parent.gameObject.layer);//_Layer参数为作用的层级
			yield return new WaitForSeconds(_lastAction.length);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
			gameObject.SetActive(true);
		}

		yield return MonoSingleton<UIHallManager>.GetInstance().StartCoroutine(DeployModifer.Instance.RefreshModalCoroutine(_character.code));
		BundleMgr.UnloadBundleList(bundleList, false);
	}

	void onPlayActionBegin()
	{
		Debug.Log("onPlayActionBegin run");
	}

	/// <summary>
	/// For AVATAR, swaps the leader's fashion, then plays DeployModifer's win animation on the
	/// leader. Other role types play the saved _winAniPath on _mesh2.
	/// </summary>
	public void onUpdateMesh()
	{
		Debug.Log("onUpdateMash run");
		if (_character.roleType == Character.RoleType.AVATAR)
		{
			string animationPath = DeployModifer.Instance.GetWinAnimationPath(_character.originalID);
			Transform mesh = null;
            ChangeLeaderAvatar();
			mesh = DeployModifer.Instance.GetLeader().transform;
			if (mesh != null)
			{
				ActionManager.Instance.PlayAction(animationPath, true, false,
				                              null,
				                              mesh.gameObject);
			}
		}
		else
		{
			ActionManager.Instance.PlayAction(_winAniPath, true, false,
			                              null,
			                              _mesh2.gameObject);
		}
	}

	/// <summary>
	/// Releases the lock taken in ShowJuexingAnimation, stops the action and shows the panel again.
	/// For non-AVATAR roles it destroys the earlier mesh and hands _mesh2 to
	/// leaderInfoCommonControl as the model, then drops the reference. Unity's bool test treats
	/// destroyed objects as absent.
	/// </summary>
	public void onPlayActionEnd()
	{
		Debug.Log("onPlayActionEnd run");
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		_lastAction.Stop();
		gameObject.SetActive(true);

		if (_character.roleType == Character.RoleType.AVATAR)
		{
			MonoSingleton<UIHallManager>.GetInstance().leaderDetailControl.EffectComplete();
		}
		else
		{
			if (_mesh)
			{
				GameObject.Destroy(_mesh.gameObject);
			}
			if (_mesh2)
			{
				MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.SetModel(_mesh2.gameObject);
				_mesh2 = null;
			}
		}
	}

	/// <summary>
	/// Written in CheckAndDoRequest and read in OnUpgradeSuccess.
	/// </summary>
	private uint _beforeJuexingLevel = 0;
	private JuexingManager _logicModel = null;

	public UIEventListener backBtn = null;
	public UIEventListener helpBtn = null;
	public UITabBar tabBar = null;
	public UITabBarItem copperTabIcon = null;
	public UITabBarItem silverTabIcon = null;
	public UITabBarItem goldTabIcon = null;
	public GameObject copperGrayIcon = null;
	public GameObject silverGrayIcon = null;
	public GameObject goldGrayIcon = null;

	/// <summary>
	/// Widget that receives the sorted rows from RefreshCharacterPropInfo.
	/// </summary>
	public UICommonActorPropList propList = null; //属性详情

	public UICommonCostItemGrids costItemGrids = null;
	/// <summary>
	/// Currently selected cost cell, or null when the info popup is closed.
	/// </summary>
	private UICommonCostItem _currentCostItem = null;

	public UIBackPackGoodsInfo goodsInfoPanel = null;
	public UIEventListener goodsInfoCloseBtn = null;
	public UIEventListener goodsFusionItemFusionBtn = null;

	public UIJuexingItemExchangePanel exchangePanel = null;

	public UISliderDouble processBar = null;
	public UILabel processText = null;
	public UICommonStarGrids starGrids = null;

	public UIEventListener upgradeMoneyBtn = null;
	public UILabel upgradeMoneyCostLabel = null;

	public GameObject juexingFinishNotice = null;

	#endregion

	private int _lastTadIdx = -1;

	/// <summary>
	/// Set by both animation paths and stopped in onPlayActionEnd.
	/// </summary>
	private AGE.Action _lastAction = null;
	/// <summary>
	/// Win action path from the pet mesh, played in onUpdateMesh.
	/// </summary>
	private string _winAniPath = null;
	/// <summary>
	/// Pre-awakening pet model, destroyed in onPlayActionEnd.
	/// </summary>
	private Transform _mesh = null;
	/// <summary>
	/// New pet model, handed over as the displayed model in onPlayActionEnd.
	/// </summary>
	private Transform _mesh2 = null;
}
