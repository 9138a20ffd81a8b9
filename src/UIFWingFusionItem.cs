/*
 * A fusion-list bag item shows an item's icon, name and quality border, and its selection mirrors
 * selectedIcon. The description and remaining-count labels are optional and checked for null.
 */
using UnityEngine;

public class UIFWingFusionItem : UIBaseBagItem
{
	public GameObject selectedIcon;

	public UITexture icon;

	public UILabel nameLabel;

	public UILabel descLabel;

	public UILabel leftNumLabel;

	public UIBaseGoodsBorder baseGoodsBorder;

	public BaseItem data
	{
		get;
		private set;
	}

	public override bool selected
	{
		get
		{
			return base.selected;
		}
		set
		{
			this.selectedIcon.SetActive(value);
			base.selected = value;
		}
	}

	public void RefreshContent(BaseItem item, bool selected = false)
	{
		// Selection is applied first. A null item keeps its previous icon and name, but baseData
		// still becomes null.
		this.selected = selected;
		this.data = item;
		if (item != null)
		{
			this.icon.mainTexture = item.GetIconTextrue();
			this.nameLabel.text = item.name;
			this.baseGoodsBorder.Formart(false, item.GetQuality());
		}
		base.baseData = item;
	}

	public void SetDescLabelTxt(string txt)
	{
		if (null != this.descLabel)
		{
			this.descLabel.text = txt;
		}
	}

	public void SetLeftNumTxt(string txt)
	{
		if (null != this.leftNumLabel)
		{
			this.leftNumLabel.text = txt;
		}
	}
}
