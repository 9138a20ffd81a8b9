/*
 * A strengthen-screen bag that forwards selection, refresh, effect and confirm calls to its info
 * panel, and orders its beast list by quality.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISummonBeastStrengthenBag : UISummonBeastBaseBag
{
	public UISummonBeastStrengthenInfo summonBeastInfo;

	/// <summary>
	/// Gives the info panel the bag's scroll view, so dragging over the panel scrolls the list, and
	/// the bag's selected list. It then subscribes to the panel's complete, effect and cancel
	/// events.
	/// </summary>
	public override void Initialize(BaseItem[] selectedDataList)
	{
		base.Initialize(selectedDataList);
		this.summonBeastInfo.GetComponent<UIDragScrollView>().scrollView = this.mScrollView;
		this.summonBeastInfo.Initialize(this.mSelectedDataList);
		this.summonBeastInfo.CompleteEvent += new UISummonBeastStrengthenInfo.SummonBeastStrengthenInfoDelegate(this.SummonBeastInfoCompleteHandler);
		this.summonBeastInfo.ShowEffectEvent += new UISummonBeastStrengthenInfo.SummonBeastStrengthenInfoDelegate(this.SummonBeastInfoShowEffectHandler);
		this.summonBeastInfo.CancelEvent += new UISummonBeastStrengthenInfo.SummonBeastStrengthenInfoDelegate(this.SummonBeastInfoCancelHandler);
	}

	public override void RefreshInfo()
	{
		this.summonBeastInfo.Refresh(this.selectedItem.data, false);
	}

	protected override void RefreshInfo(BaseGoods character)
	{
		this.summonBeastInfo.Refresh(character as SummonBeast, false);
	}

	public override void ShowEffectComplete()
	{
		this.summonBeastInfo.EffectComplete();
	}

	/// <summary>
	/// When mIsSort is true, the list is ordered highest quality first.
	/// </summary>
	protected override void SortList(ListView<SummonBeast> list)
	{
		if (this.mIsSort)
		{
			this.SortHighToLow(list);
		}
		else
		{
			this.SortLowToHigh(list);
		}
	}

	/// <summary>
	/// Insertion sort on wQuality. Equal qualities stop the shift, so their order is kept. With
	/// qualities [2, 5, 3], 5 moves to the front, then 3 shifts past 2, giving [5, 3, 2].
	/// </summary>
	public void SortHighToLow(ListView<SummonBeast> list)
	{
		for (int i = 1; i < list.Count; i++)
		{
			SummonBeast summonBeast = list[i];
			// Null entries are left where they are.
			if (summonBeast == null)
			{
				continue;
			}
			int j = i;
			while (j > 0)
			{
				// A null entry, or one without data, stops the shift, so it splits the list into
				// runs that are sorted separately.
				if (list[j - 1] == null)
				{
					break;
				}
				if (list[j - 1].summonBeastData == null)
				{
					break;
				}
				if (list[j - 1].summonBeastData.wQuality >= summonBeast.summonBeastData.wQuality)
				{
					break;
				}
				list[j] = list[j - 1];
				j--;
			}
			list[j] = summonBeast;
		}
	}

	/// <summary>
	/// Same as SortHighToLow with the comparison reversed, so the lowest quality comes first.
	/// </summary>
	public void SortLowToHigh(ListView<SummonBeast> list)
	{
		for (int i = 1; i < list.Count; i++)
		{
			SummonBeast summonBeast = list[i];
			if (summonBeast == null)
			{
				continue;
			}
			int j = i;
			while (j > 0)
			{
				if (list[j - 1] == null)
				{
					break;
				}
				if (list[j - 1].summonBeastData == null)
				{
					break;
				}
				if (list[j - 1].summonBeastData.wQuality <= summonBeast.summonBeastData.wQuality)
				{
					break;
				}
				list[j] = list[j - 1];
				j--;
			}
			list[j] = summonBeast;
		}
	}

	public override void ConfirmClickHandler()
	{
		this.summonBeastInfo.ConfirmClickHandler();
	}
}
