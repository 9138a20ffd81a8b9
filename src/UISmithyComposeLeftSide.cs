/*
 * Left side of the compose screen. RefreshContent sums the matching fragments in the backpack,
 * fills the icons, labels and progress bar, and enables the compose button only when there are
 * enough pieces. Button clicks are forwarded as events for the owning control to act on. The item
 * dungeon button opens the teammate item dungeon view and redraws when that view closes. The
 * overridden effect hooks switch the particle camera, hide and restore the normal content and show
 * the award icon.
 */
using Assets.Scripts.Common;
using PkgData;
using PkgCS;
using UnityEngine;

public class UISmithyComposeLeftSide : UISmithyLeftBaseInfo
{
	public delegate void EquipmentComposeInfoDelegate();

	public delegate void EquipmentComposeInfoComposeDelegate(UISmithyComposeBagItem item);

	public UISmithyComposePropertyItem[] propertyItem;

	public UILabel curPiecesLabel;

	public UILabel upgradePiecesLabel;

	public GameObject composeButton;

	public UITexture equipmentIcon;

	public UITexture pieceIcon;

	public GameObject itemDungeonButton;

	private Color professionLabelNormalColor;

	public UITexture awardIcon;

	public GameObject normalContent;

	/// <summary>
	/// Last equipment passed to RefreshContent; the dungeon view, the award icon and the final
	/// message all read it.
	/// </summary>
	private Equipment mEquipment;

	public GameObject desc;

	public UILabel descLabel;

	public UIProgressClipSprite descProgress;

	public UISmithyComposeBagItem selectItem
	{
		get;
		private set;
	}

	public event EquipmentComposeInfoDelegate CancelEvent;

	public event EquipmentComposeInfoComposeDelegate ComposeEvent;

	public void Initialize()
	{
		UIEventListener.Get(composeButton).onClick = ComposeClickHandler;
		if (itemDungeonButton != null)
		{
			// The dungeon button is optional; it is only wired when assigned.
			UIEventListener.Get(itemDungeonButton).onClick = DungeonButtonClickHandler;
		}
	}

	private void DungeonButtonClickHandler(GameObject go)
	{
		MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.controlEnabled = true;
		MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.RefreshItem(mEquipment);
		// Subscribes for the close notification; the close handler unsubscribes itself, so each
		// opening pairs with one removal.
		MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.onCloseEvent += OnTeammateItemDungeonUIClose;
	}

	private void OnTeammateItemDungeonUIClose()
	{
		MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.onCloseEvent -= OnTeammateItemDungeonUIClose;
		// Redraws with the stored equipment so pieces gained in the dungeon view show up.
		RefreshContent(null, mEquipment);
	}

	public void RefreshContent(Character character, Equipment equipment)
	{
		mEquipment = equipment;
		if (equipment != null)
		{
			equipmentIcon.mainTexture = equipment.GetIconTextrue();
		}
		// The color is reset on every refresh, whether or not an icon was set.
		equipmentIcon.color = Color.white;
		uint heldPieces = 0u;
		ListView<BaseGoods> backpackItems = MonoSingleton<BackpackManager>.GetInstance().GetListCopy(BaseGoods.GoodsType.ITEM);
		if (backpackItems != null)
		{
			for (int i = 0; i < backpackItems.Count; i++)
			{
				if (backpackItems[i] != null)
				{
					BaseItem baseItem = backpackItems[i] as BaseItem;
					// Sums the counts of all matching stacks, like the summed check in
					// UISmithyComposeControl.
					if (baseItem != null && equipment != null && baseItem.id == equipment.pieceId)
					{
						heldPieces += baseItem.num;
					}
				}
			}
		}
		// With no equipment, no stack matches and the label shows 0.
		curPiecesLabel.text = heldPieces.ToString();
		if (equipment != null)
		{
			upgradePiecesLabel.text = equipment.pieceNum.ToString();
		}
		// A missing equipment or a pieceId of 0 or less hides the piece icon.
		if (equipment == null || equipment.pieceId <= 0)
		{
			pieceIcon.gameObject.SetActive(false);
		}
		else
		{
			BaseItem pieceItem = new BaseItem((uint)equipment.pieceId);
			if (pieceItem != null)
			{
				pieceIcon.mainTexture = pieceItem.GetIconTextrue();
				pieceIcon.color = Color.white;
			}
		}
		if (equipment != null)
		{
			descLabel.text = heldPieces + "/" + equipment.pieceNum;
			// Float division gives the bar's fraction: 12 held of 30 gives 0.4, and holding more
			// than required gives a value above 1.
			descProgress.fillAmount = (float)heldPieces / equipment.pieceNum;
		}
		desc.gameObject.SetActive(true);
		// Uses the same conditions as ConfirmComposeHandler, so the button is only enabled when
		// the request would pass the local checks.
		if (equipment == null || equipment.pieceNum <= 0 || heldPieces < equipment.pieceNum)
		{
			composeButton.GetComponent<UIBaseButton>().SetEnable(false);
		}
		else
		{
			composeButton.GetComponent<UIBaseButton>().SetEnable(true);
		}
	}

	private void ComposeClickHandler(GameObject go)
	{
		if (this.ComposeEvent != null)
		{
			this.ComposeEvent(selectItem);
		}
	}

	private void CancelClickHandler(GameObject go)
	{
		if (this.CancelEvent != null)
		{
			this.CancelEvent();
		}
	}

	public void ClearSelectedItem()
	{
		if (null != selectItem)
		{
			selectItem.IsSelected = false;
			selectItem = null;
		}
	}

	private Character GetEquipedCharacter(Equipment equipment)
	{
		// Returns the first battle-list character that holds the equipment, or null when none does
		// or the list is missing.
		ListView<Character> battleList = MonoSingleton<CharacterManager>.GetInstance().GetBattleList();
		if (battleList == null)
		{
			return null;
		}
		for (int i = 0; i < battleList.Count; i++)
		{
			Character character = battleList[i];
			if (character != null && character.ContainsEquipment(equipment))
			{
				return character;
			}
		}
		return null;
	}

	public override void ShowEffect()
	{
		// Clearing only depth lets the particles draw over the UI while normalContent is hidden.
		MonoSingleton<UIHallManager>.GetInstance().particleCamera.clearFlags = CameraClearFlags.Depth;
		MonoSingleton<UIHallManager>.GetInstance().particleCamera.enabled = true;
		normalContent.SetActive(false);
		base.ShowEffect();
	}

	protected override void TriggerBlackScreen()
	{
		// Switches to a solid-color clear before the base black-screen step.
		MonoSingleton<UIHallManager>.GetInstance().particleCamera.clearFlags = CameraClearFlags.SolidColor;
		base.TriggerBlackScreen();
	}

	protected override void ShowFinalAward()
	{
		((Component)awardIcon).gameObject.SetActive(true);
		// Shows the equipment chosen for composing as the award.
		awardIcon.mainTexture = mEquipment.GetIconTextrue();
	}

	protected override void ShowFinalMessageBox()
	{
		// The final message's callback hands control back to the completion path.
		MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CongratulatThingsInfo", mEquipment.name), EffectCompleteHandler);
	}

	protected override void CompleteHandler()
	{
		((Component)awardIcon).gameObject.SetActive(false);
		awardIcon.mainTexture = null;
		normalContent.SetActive(true);
		base.CompleteHandler();
	}
}
