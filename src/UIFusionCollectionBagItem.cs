/*
 * Shows one goods entry in the fusion bag: its icon, its count, a gray state and a quality border,
 * each chosen by goods type and item subtype. The remove sprite calls RemComplete once on a click.
 * A long press starts a scheduler timer that repeats every 0.2 s and keeps calling it until the
 * press ends or a tick finds selectCount at zero. Refresh replays the arguments stored by the last
 * RefreshContent call. OnDisable drops the callback.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFusionCollectionBagItem : UIBaseBagItem
{
	public GameObject selectedIcon;
	public UITexture icon;
	public UILabel numLabel;
	public GameObject remSpite;
	/// <summary>
	/// Copied from the item data in RefreshContent. It is subtracted from the shown counts for
	/// equipment and equipment pieces, and it decides when the repeat timer stops.
	/// </summary>
	private uint selectCount = 0;
	private bool longPress = false;
	public FusionItemRemDelegate RemComplete = null;
	public void Refresh()
	{
		RefreshContent(data, isEquip, selected, isOwn, RemComplete);
	}

	protected void ItemRemHandler(GameObject go)
	{
		DispatchEvent();
	}

	void DispatchEvent()
	{
		// selectCount changes only in RefreshContent. When a tick finds it at zero, the timer is
		// removed, but RemComplete is still called once on that tick.
		if(selectCount == 0)
		{
			MonoSingleton<Scheduler>.GetInstance().RemoveTimer(DispatchEvent);
			longPress = false;
		}

		if(null != RemComplete)
		{
			RemComplete(this);
		}
	}

	protected void ItemRemHandler(GameObject go, bool state)
	{
		if(state)
		{
			// longPress keeps a second repeating timer from being added while one is already
			// running.
			if(!longPress)
			{
				MonoSingleton<Scheduler>.GetInstance().AddTimer(0.2f, true, DispatchEvent);
				longPress = true;
			}
		}
		else
		{
			MonoSingleton<Scheduler>.GetInstance().RemoveTimer(DispatchEvent);
			longPress = false;
		}
	}

	public delegate void FusionItemRemDelegate(UIFusionCollectionBagItem item);

	public FusionCollectionBagItemData data {get; set;}
	public bool isEquip{get; private set;}
	public bool isOwn{get; private set;}
	/// <summary>
	/// The remove-sprite listeners are assigned again on every refresh. A press held for 0.4 s
	/// counts as a long press.
	/// </summary>
	public void RefreshContent(FusionCollectionBagItemData itemData, bool isEquip, bool selected, bool isOwn = false, FusionItemRemDelegate remComplete = null)
	{
		if(null != remSpite)
		{
			UIEventListener listener = UIEventListener.Get(remSpite);
			listener.onClick = ItemRemHandler;
			listener.longPressStopClick = true;
			listener.longPressDuration = 0.4f;
			listener.onLongPress = ItemRemHandler;
		}
		
		this.isEquip = isEquip;
		this.selected = selected;
		this.isOwn = isOwn;
		
		data = itemData;
		RemComplete = remComplete;
		bool isGray = false;
		
		if(itemData != null)
		{
			BaseGoods baseGoods = itemData.baseGoods;
			selectCount = itemData.selectCount;
			if(icon != null)
			{
				icon.gameObject.SetActive(true);
			}
			if(baseGoods != null)
			{
				//icon
				if(baseGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
				{
					Equipment equip = baseGoods as Equipment;
					if(equip != null && icon != null)
					{
						icon.mainTexture = equip.GetIconTextrue();
					}
					isGray = false;
					numLabel.gameObject.SetActive(true);
					// Shows the stack size minus the amount selected: a stack of 5 with 2 selected
					// shows 3.
					numLabel.text = (baseGoods.num - selectCount).ToString();
				}
				else if(baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
				{
					BaseItem baseItem = baseGoods as BaseItem;
					if(baseItem != null)
					{
						switch(baseItem.itemType)
						{
						case PkgData.ItemType.EQUIP_PIECE:
						{
							// If the piece has no equipment config, the icon and count are hidden,
							// and the border and baseData are set before returning early.
							PkgData.EquipDetailConf equipConf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)baseGoods.id);
							if(null == equipConf)
							{
								isGray = !isOwn;

								if(icon != null)
								{
									icon.gameObject.SetActive(false);
								}
								// With no config there is no count to show; the border and
								// baseData are still updated before returning.
								numLabel.gameObject.SetActive(false);
								baseGoodsBorder.Formart(isGray, baseGoods.GetQuality());
								baseData = baseGoods;
								return;
							}
							Equipment equip = new Equipment((uint)equipConf.wID, 1);
							isGray = !isOwn;
							if(icon != null)
							{
								icon.mainTexture = equip.GetIconTextrue();
							}
							if(equip.data != null && equip.data.iPieceId != 0)
							{
								uint ownedCount = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)equip.data.iPieceId);
								// Shows the pieces owned in the backpack minus those selected: 10
								// owned with 3 selected shows 7. If the equipment has no piece id,
								// the label keeps its previous text and visibility.
								numLabel.text = (ownedCount - selectCount) + string.Empty;
								numLabel.gameObject.SetActive(true);
 							}
						}
							break;
						case PkgData.ItemType.IT_CHAR_PIECE:
						{
							PkgData.CharacterData characterData = Singleton<TeammateCombineDataManager>.GetInstance().GetPetInfobyPieceID((int)baseGoods.id);
							if(characterData != null)
							{
								Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter((uint)characterData.wID, 1, 0, 1, null, 1, 0);
								if(null != character && icon != null)
								{
									icon.mainTexture = character.GetIconTextrue();
								}
							}
							// Character pieces and the later item cases show the raw backpack
							// count, with no selection subtracted. Only equipment pieces and
							// character pieces turn gray, and only when isOwn is false.
							isGray = !isOwn;
							uint ownedCount = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(baseGoods.id);
							numLabel.text = ownedCount + string.Empty;
							numLabel.gameObject.SetActive(true);
						}
							break;
						case PkgData.ItemType.ITEM_TYPE_FRAGMENT:
						{
							if(icon != null)
							{
								icon.mainTexture = baseItem.GetIconTextrue();
							}

							uint ownedCount = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(baseGoods.id);
							numLabel.text = ownedCount + string.Empty;
							numLabel.gameObject.SetActive(true);
						}
							break;
						case PkgData.ItemType.ITEM_TYPE_FASHION_PIECE:
						{
							if(icon != null)
							{
								icon.mainTexture = baseItem.GetIconTextrue();
							}
							
							uint ownedCount = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(baseGoods.id);
							numLabel.text = ownedCount + string.Empty;
							numLabel.gameObject.SetActive(true);
						}
							break;
						default:
							if(icon != null)
							{
								icon.mainTexture = baseItem.GetIconTextrue();
							}
							uint itemCount = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(baseGoods.id);
							numLabel.text = itemCount + string.Empty;
							numLabel.gameObject.SetActive(true);
							break;
						}
					}
				}
				
				//color border
				baseGoodsBorder.Formart(isGray, baseGoods.GetQuality());
				
				//data
				baseData = baseGoods;
			}
		}
		else
		{
			// With no data, the icon is cleared and the count is hidden, while the border and
			// baseData keep their previous values.
			if(icon != null)
			{
				icon.mainTexture = null;
			}
			numLabel.gameObject.SetActive(false);
		}
	}

	private bool mSelected;
	public override bool selected
	{
		get
		{
			return mSelected;
		}
		
		set
		{
			// Setting selected also shows or hides selectedIcon straight away, so that field must
			// be assigned first.
			selectedIcon.SetActive(value);
			mSelected = value;
		}
	}
	public UIBaseGoodsBorder baseGoodsBorder;

	void OnDisable()
	{
		RemComplete = null;
	}
}
