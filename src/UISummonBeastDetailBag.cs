/*
 * Wraps a summon beast bag list with a detail panel. After the base setup it hands the selected
 * data to the panel and listens for the panel's effect and completion events. Refresh,
 * effect-complete and confirm calls are forwarded to the panel, and the list is ordered by quality
 * with an in-place insertion sort that mIsSort picks.
 */
using UnityEngine;

public class UISummonBeastDetailBag : UISummonBeastBaseBag {

	public UISummonBeastDetailInfo summonBeastInfo;

	public override void Initialize(BaseItem[] selectedDataList)
	{
		base.Initialize(selectedDataList);

		// Pointing the panel's drag component at the bag's scroll view lets a drag over the panel
		// scroll the list.
		summonBeastInfo.GetComponent<UIDragScrollView>().scrollView = mScrollView;
		summonBeastInfo.Initialize(mSelectedDataList);
		
		
		summonBeastInfo.CompleteEvent += SummonBeastInfoCompleteHandler;
		summonBeastInfo.ShowEffectEvent += SummonBeastInfoShowEffectHandler;
	}
	
	public override void RefreshInfo()
	{
		summonBeastInfo.Refresh(selectedItem.data);
	}
	protected override void RefreshInfo(BaseGoods character)
	{
		summonBeastInfo.Refresh(character as SummonBeast);
	}

    public override void ShowEffectComplete()
    {
        summonBeastInfo.EffectComplete();
    }

    protected override void SortList(ListView<SummonBeast> list)
    {
        if (mIsSort)
        {
            SortHighToLow(list);
        }
        else
        {
            SortLowToHigh(list);
        }
    }
    /// <summary>
    /// Insertion sort with the highest wQuality first; an entry moves only past strictly lower
    /// quality, so equal entries keep their order. For qualities 2,5,3 the passes give 5,2,3 and
    /// then 5,3,2. A null entry is left in place, and shifting stops at an entry with no
    /// summonBeastData.
    /// </summary>
    public void SortHighToLow(ListView<SummonBeast> list)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            SummonBeast key = list[i];
            if (key == null)
            {
                continue;
            }
            int j = i;

            for (; j > 0 && list[j - 1].summonBeastData != null && list[j - 1].summonBeastData.wQuality < key.summonBeastData.wQuality; --j)
            {
                list[j] = list[j - 1];
            }
            list[j] = key;
        }
    }
    /// <summary>
    /// Same pass with the comparison reversed, so 2,5,3 becomes 2,5,3 and then 2,3,5.
    /// </summary>
    public void SortLowToHigh(ListView<SummonBeast> list)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            SummonBeast key = list[i];
            if (key == null)
            {
                continue;
            }
            int j = i;

            for (; j > 0 && list[j - 1].summonBeastData != null && list[j - 1].summonBeastData.wQuality > key.summonBeastData.wQuality; --j)
            {
                list[j] = list[j - 1];
            }
            list[j] = key;
        }
    }

    public override void ConfirmClickHandler()
    {
        summonBeastInfo.ConfirmClickHandler();
    }
}
