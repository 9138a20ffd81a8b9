/*
 * Builds the data for each bag slot, one fresh object per goods entry with nothing selected. When
 * a fusion control with a selection list is set, it matches the slot against that list by goods id
 * and passes the control's removal handler to the slot. The slot's RefreshContent runs only when
 * the control and its list are present.
 */
using UnityEngine;
public class UIFusionCollectionBag : UIBaseCollectionBag
{
	private UIFusionCollectionControl mFusionControl;

	public void SetFusionControl(UIFusionCollectionControl fusionControl)
	{
		mFusionControl = fusionControl;
	}

	protected override void RefreshItem(GameObject itemGameObject, BaseGoods baseGoods, int index, bool isOwn)
	{
		UIFusionCollectionBagItem item = itemGameObject.GetComponent<UIFusionCollectionBagItem>();
		if(item == null){ return; }
		FusionCollectionBagItemData data = new FusionCollectionBagItemData();
		data.baseGoods = baseGoods;
		data.selectCount = 0;
		item.data = data;
		if(mFusionControl != null && mFusionControl.selectItems != null)
		{
			int count = mFusionControl.selectItems.Count;
			item.selected = false;
			for(int i = 0;i < count; ++i)
			{
				FusionCollectionBagItemData itemData = mFusionControl.selectItems[i];
				if(itemData == null){ continue; }
				BaseGoods tempGoods = itemData.baseGoods;
				// The loop stops at the first selection entry whose goods id matches. The slot
				// then takes that entry's selectCount: an entry holding 2 of this id gives the
				// slot a count of 2.
				if(tempGoods != null && baseGoods.id == tempGoods.id)
				{
					item.selected = true;
					if(item.data != null)
					{
						item.data.selectCount = itemData.selectCount;
					}
					break;
				}
			}
			item.RefreshContent(item.data, false, item.selected, isOwn, mFusionControl.BagRemHandler);
		}
	}

}
