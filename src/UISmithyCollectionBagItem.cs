/*
 * Bag cell for one equipment in the smithy collection. RefreshContent stores the equipment and
 * flags, then shows its strengthen level when owned or its piece-collection progress when not. The
 * selected setter mirrors the selection onto selectedIcon, and Refresh replays the stored state.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyCollectionBagItem : UIBaseBagItem
{
    public GameObject selectedIcon;
    public UITexture icon;
    public UILabel descLabel;
    public UIProgressClipSprite descProgress;
    public GameObject desc;
    public UILabel lvLabel;
    public UILabel nameLabel;
    public UILabel equipLabel;
    public UIBaseGoodsBorder baseGoodsBorder;

    public Equipment data { get; private set; }

    public bool isEquip { get; private set; }
    public bool isOwn { get; private set; }

    public void Refresh()
    {
        // Applies the last equipment and flags again, reading selected from the base property.
        RefreshContent(data, isEquip, selected, isOwn);
    }

    public void RefreshContent(Equipment equipment, bool isEquip, bool selected, bool isOwn = false)
    {
        this.isEquip = isEquip;
        this.selected = selected;
        this.isOwn = isOwn;

        data = equipment;
        if (equipment != null)
        {
            equipLabel.gameObject.SetActive(isOwn);
            icon.mainTexture = equipment.GetIconTextrue();
            nameLabel.text = equipment.name;

            // Owned equipment shows "Lv." plus its strengthen level and hides the piece progress.
            if (isOwn)
            {
                lvLabel.gameObject.SetActive(true);
                lvLabel.text = "Lv." + equipment.strengthenLv;
                desc.gameObject.SetActive(false);
                desc.SetActive(false);
            }
            else
            {
                lvLabel.gameObject.SetActive(false);
                if (equipment.data != null && equipment.data.iPieceId != 0)
                {
                    var haveNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)equipment.data.iPieceId);
                    // The float cast avoids integer division: holding 12 of 30 pieces fills 0.4
                    // and shows 12/30.
                    descProgress.fillAmount = (float)haveNum / equipment.data.iPieceNum;
                    descLabel.text = haveNum + "/" + equipment.data.iPieceNum;
                    desc.gameObject.SetActive(true);
                }
                else
                {
                    desc.gameObject.SetActive(false);
                }
            }
           
        }
        else
        {
            // With no equipment, the name and equip labels keep their previous content.
            icon.mainTexture = null;
            descLabel.text = null;
            lvLabel.gameObject.SetActive(false);
            desc.gameObject.SetActive(false);
        }

        baseData = equipment;

        if (null != baseGoodsBorder && null != equipment)
        {
            // The border is formatted with !isOwn and the quality, and only when there is
            // equipment.
            baseGoodsBorder.Formart(!isOwn, equipment.GetQuality());
        }
    }

    public override bool selected
    {
        get { return base.selected; }
        set
        {
            // The icon is set before the base value, so the marker follows every assignment,
            // including the one in RefreshContent.
            selectedIcon.SetActive(value);
            base.selected = value;
        }
    }
}
