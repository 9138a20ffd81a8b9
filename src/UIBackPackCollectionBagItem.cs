/*
 * Draws one backpack cell for a goods entry: icon, count label, quality border and selection
 * highlight. RefreshContent picks what to draw from the goods type and item type. Equipment and
 * character pieces borrow the icon of the equipment or character they belong to and are drawn
 * masked. Refresh redraws from the stored values, and the selected override keeps selectedIcon
 * matching the selection.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIBackPackCollectionBagItem : UIBaseBagItem
{
	public GameObject selectedIcon;
	public UITexture icon;
	public UILabel lvLabel;
    public UIBaseGoodsBorder baseGoodsBorder;
    public GameObject flag; //红点

    /// <summary>
    /// The goods last passed to RefreshContent; Refresh redraws from it, and the backpack control
    /// reads it when this cell is selected.
    /// </summary>
    public BaseGoods data { get; private set; }
    public bool isOwn { get; private set; }
	
	/// <summary>
	/// Before any RefreshContent call, data is null, so this clears the icon and hides the count.
	/// </summary>
	public void Refresh()
	{
        RefreshContent(data, selected, isOwn);
	}

    //--------------------------------重写开始-----------------------
    public void RefreshContent(BaseGoods baseGoods, bool selected, bool isOwn)
    {
        // Going through the selected property also shows or hides selectedIcon.
        this.selected = selected;
        this.isOwn = isOwn;
        data = baseGoods;

        // Set for both piece types so that the border is formatted in its masked form.
        bool isMask = false;
        if (null != flag)
        {
            // The red-dot flag is hidden on every refresh; nothing here turns it on.
            flag.SetActive(false);
        }

        // Goods types other than EQUIPMENT and ITEM match neither branch and keep the previous
        // icon and label.
        if (baseGoods != null)
        {
            if (baseGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
            {
                Equipment equipment = baseGoods as Equipment;
                if (null != equipment)
                {
                    icon.mainTexture = equipment.GetIconTextrue();
                    lvLabel.text = equipment.num.ToString();
                    lvLabel.gameObject.SetActive(true);
                }
            }
            else if (baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
            {
                BaseItem item = baseGoods as BaseItem;
                if (null != item)
                {
                    switch (item.itemType)
                    {
                        case PkgData.ItemType.EQUIP_PIECE:
                            PkgData.EquipDetailConf eConf = EquipmentDataManager.GetInstance().GetDatabyPieceID((int)item.id);
                            if (eConf == null)
                            {
                                // With no equipment for this piece id, the icon is cleared and the
                                // method returns early, skipping the border update and baseData.
                                isMask = true;
                                icon.mainTexture = null;
                                return;
                            }
                            // A count-1 equipment is built only for its icon. The count shows only
                            // if its data has a nonzero piece id; otherwise the label keeps its
                            // previous text and visibility.
                            Equipment equipmentItem = new Equipment(eConf.wID, 1);
                            isMask = true;
                            icon.mainTexture = equipmentItem.GetIconTextrue();
                            if (equipmentItem.data != null && equipmentItem.data.iPieceId != 0)
                            {
                                uint curCount = item.num;
                                lvLabel.text = curCount + "";
                                lvLabel.gameObject.SetActive(true); 
                            }
                            break;

                        case PkgData.ItemType.IT_CHAR_PIECE:
                            PkgData.CharacterData cConf = TeammateCombineDataManager.GetInstance().GetPetInfobyPieceID((int)item.id);
                            if (cConf == null)
                            {
                                // An unknown character piece shows a bubble tip with the item id
                                // and hides the whole cell.
                                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CharacterNotOpen", new object[] { item.id }));
                                gameObject.SetActive(false);
                                return;
                            }
                            // A level-1 character is created only to take its icon; a null result
                            // leaves the icon empty.
                            Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter((uint)cConf.wID, 1, 0, 1, null, 1, 0);
                            isMask = true;
                            icon.mainTexture = character == null ? null : character.GetIconTextrue();
                            uint pieceCount = item.num;
                            lvLabel.text = pieceCount + "";
                            lvLabel.gameObject.SetActive(true);
                            break;

                        case PkgData.ItemType.TREASURE_CHEST:
                            icon.mainTexture = item.GetIconTextrue();
                            uint chestCount = item.num;
                            lvLabel.text = chestCount + "";
                            lvLabel.gameObject.SetActive(true);
                            break;

                        default:
                            icon.mainTexture = item.GetIconTextrue();
                            uint itemCount = item.num;
                            lvLabel.text = itemCount + "";
                            lvLabel.gameObject.SetActive(true);
                            break;
                    }
                }
            }
        }
        else
        {
            icon.mainTexture = null;
            lvLabel.gameObject.SetActive(false);
        }

		// The border is left as it was for null goods.
		if(null != baseGoodsBorder && baseGoods!=null)
			baseGoodsBorder.Formart(isMask,baseGoods.GetQuality());
        
        this.baseData = baseGoods;
    }
    //--------------------------------end-----------------------
    public override bool selected
    {
        get
        {
            return base.selected;
        }

        set
        {
            // selectedIcon is used without a null check, so it must be assigned before selected is
            // set, including through RefreshContent.
            selectedIcon.SetActive(value);
            base.selected = value;
        }
    }
}
