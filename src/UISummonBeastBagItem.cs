/*
 * One cell of the summon beast bag. RefreshContent fills the name and icon, and tints the icon
 * white for owned beasts or with the disabled color otherwise. It stores the beast in both data
 * and the base class's baseData, while the selected override keeps selectedIcon in step with the
 * base flag. Refresh redraws the cell from the stored beast and the current selection.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastBagItem : UIBaseBagItem
{
    public GameObject selectedIcon;
    public UITexture icon;
    public UILabel nameLbl;

    public SummonBeast data
    {
        get;
        private set;
    }

    public void Refresh()
    {
        RefreshContent(data, selected);
    }

    public void RefreshContent(SummonBeast item, bool selected)
    {
        if (item != null)
        {
            nameLbl.text = item.name;
            icon.mainTexture = item.GetIconTextrue();
            if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(item.summonBeastId))
            {
                icon.color = Color.white;
            }
            else
            {
                icon.color = UITools.GetDisabledColor();
            }
        }
        else
        {
            // A null item clears the texture and name, and data and baseData become null too.
            icon.mainTexture = null;
            nameLbl.text = null;
        }

        data = item;
        baseData = item;
        this.selected = selected;
    }

    public override bool selected
    {
        get
        {
            return base.selected;
        }
        set
        {
            selectedIcon.SetActive(value);
            base.selected = value;
        }
    }
}
