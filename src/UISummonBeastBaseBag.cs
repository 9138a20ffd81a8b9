/*
 * Lists summon beasts as pooled bag items. Initialize stores the shared selection array and
 * registers the item prefab, whose id RefreshItem later uses, so it must run before ResetList.
 * ResetList gathers the beasts the player owns or has materials for and passes them to the
 * SortList hook. It then creates one item for each, marks the one equal to the selected data, and
 * adds blank items up to GetEmptySlotNum. Click and info handlers clear the shared array and raise
 * SelectedChangeEvent or ShowEffectEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastBaseBag : UIBaseBag
{
    public delegate void SummonBeastBagDelegate();
    public event SummonBeastBagDelegate SelectedChangeEvent;
    public event SummonBeastBagDelegate ShowEffectEvent;

    public UISummonBeastBagItem selectedItem
    {
        get
        {
            return mSelectedItem as UISummonBeastBagItem;
        }
    }

    /// <summary>
    /// This array is shared with whoever passed it to Initialize; PreClickHandler nulls its entries
    /// in place.
    /// </summary>
    protected BaseItem[] mSelectedDataList;
    public string mItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleCustomListBigItem";
    /// <summary>
    /// Stays -1 until Initialize registers the prefab with the pool.
    /// </summary>
    private int mPrefabID = -1;

    public virtual void Initialize(BaseItem[] selectedDataList)
    {
        mSelectedDataList = selectedDataList;
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1u);
    }
    //refresh sb data
    protected override void ResetList(BaseGoods selectedData)
    {
        List<uint> _typeList = SummonBeastDataManager.GetInstance().GetTypeList();
        ListView<SummonBeast> _sbList = new ListView<SummonBeast>();
        if (_typeList == null || _sbList == null)
        {
            return;
        }
        int _cnt = _typeList.Count;
        int i = 0;
        for (i = 0; i < _cnt; ++i)
        {
            uint beastArg = _typeList[i];
            // An owned beast object is used directly; otherwise a fresh SummonBeast is built from
            // the type id, but only if its materials are owned. Types with neither are left out.
            SummonBeast data = SummonBeastManager.GetInstance().GetSummonBeast(beastArg);
            if (data != null)
            {
                _sbList.Add(data);
            }
            else if (SummonBeastDataManager.GetInstance().CheckSummonBeastMaterialOwn(beastArg))
            {
                data = new SummonBeast(beastArg);
                _sbList.Add(data);
            }
        }
        SortList(_sbList);
        _cnt = _sbList.Count;
        UISummonBeastBagItem tmpItem;
        for (i = 0; i < _cnt; ++i)
        {
            SummonBeast data = _sbList[i];
            bool select = data == selectedData ? true : false;
            tmpItem = RefreshItem(data, select);
            if (select)
            {
                mSelectedItem = tmpItem;
            }
        }
        // i carries on from the beast count, so blank items fill up to the slot number: 3 beasts
        // and a GetEmptySlotNum of 8 give 5 empty items, and none are added when the beasts reach
        // that number.
        while (i < GetEmptySlotNum())
        {
            RefreshItem(null, false);
            ++i;
        }
    }

    public virtual void RefreshInfo()
    {

    }

    protected UISummonBeastBagItem RefreshItem(SummonBeast summonBeast, bool selected)
    {
        // Each call takes a pooled instance parented under this transform; if the prefab lacks
        // UISummonBeastBagItem, null is returned and nothing is added to the bag list.
        GameObject item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform);
        UISummonBeastBagItem bagItem = item.GetComponent<UISummonBeastBagItem>();
        if (bagItem != null)
        {
            bagItem.RefreshContent(summonBeast, selected);
            AddItemToBagList(bagItem);
        }
        return bagItem;
    }

    protected override void PreClickHandler()
    {
        // Entries are nulled but the array keeps its length, so holders of the same array see
        // empty slots.
        int lengh = mSelectedDataList.Length;
        for (int i = 0; i < lengh; i++)
        {
            mSelectedDataList[i] = null;
        }
    }

    /// <summary>
    /// Posts the click handler.
    /// </summary>
    protected override void PostClickHandler()
    {
        if (SelectedChangeEvent != null)
        {
            SelectedChangeEvent();
        }
    }

    protected virtual void SortList(ListView<SummonBeast> list)
    {

    }

    protected virtual void SummonBeastInfoCompleteHandler()
    {
        // IsCompleteRefreshAllBag returns false here, so by default only the selected item
        // redraws, and selectedItem must be non-null for that; subclasses can override it to
        // rebuild the whole bag.
        if (IsCompleteRefreshAllBag())
        {
            Refresh();
        }
        else
        {
            selectedItem.Refresh();
        }
        if (SelectedChangeEvent != null)
        {
            SelectedChangeEvent();
        }
    }

    protected virtual bool IsCompleteRefreshAllBag()
    {
        return false;
    }

    protected virtual void SummonBeastInfoShowEffectHandler()
    {
        if (ShowEffectEvent != null)
        {
            ShowEffectEvent();
        }
    }

    protected virtual void SummonBeastInfoCancelHandler()
    {
        // The info panel is closed before listeners are told the selection changed.
        CloseInfo();
        if (SelectedChangeEvent != null)
        {
            SelectedChangeEvent();
        }
    }

    public virtual void ShowEffectComplete()
    {

    }

    public virtual void ConfirmClickHandler()
    {

    }

    public GameObject GetNewbieGuideListItemGameObject(uint type)
    {
        int count = mBagList.Count;

        for (int i = 0; i < count; i++)
        {
            UISummonBeastBagItem item = mBagList[i] as UISummonBeastBagItem;
            if (item != null && item.data != null)
            {
                // A type of 0 matches the first item that holds a beast; empty items are always
                // skipped.
                if (type == item.data.summonBeastId || type == 0)
                {
                    return item.gameObject;
                }
            }
        }

        return null;
    }
}
