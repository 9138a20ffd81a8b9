/*
 * Shows the materials for strengthening one summon beast and exposes its buttons as events.
 * Initialize keeps the shared selection array, empties every slot and wires item and button
 * clicks. Refresh(summonBeast) mirrors that array into itemList and checks backpack counts,
 * upgrade cost, the level cap and unlock state to show and enable the confirm button. It then
 * repositions the grids. Subclasses hook in through RefreshInfo, ShowEffect and the virtual click
 * handlers, which raise ConfirmEvent, CancelEvent and EquipEvent.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastBaseMaterialList : MonoBehaviour
{
    public delegate void MaterialListDelegate();

    public UISummonBeastBaseMaterialListItem[] itemList;
    public UIGridExtended grid;
    /// <summary>
    /// This is the same array the bag clears; slot i shows entry i, so itemList must be at least as
    /// long as it.
    /// </summary>
    protected BaseItem[] mSelectedDataList;

    public Transform effectPoint;

    protected SummonBeast mSummonBeast;
    
    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject equipButton;

    public UILabel nameLabel;

    public UIGridExtended mBtnList;

    public event MaterialListDelegate ChangeEvent;
    public event MaterialListDelegate EffectEvent;
    public event MaterialListDelegate ConfirmEvent;
    public event MaterialListDelegate CancelEvent;
    public event MaterialListDelegate EquipEvent;
    public event MaterialListDelegate UnEquipEvent;

    public virtual void Initialize(BaseItem[] selectedDataList)
    {
        mSelectedDataList = selectedDataList;
        int lengh = itemList.Length;
        for (int i = 0; i < lengh; ++i)
        {
            UISummonBeastBaseMaterialListItem item = itemList[i];
            if (item != null)
            {
                // Every slot starts empty, carrying its own index.
                item.RefreshContent(null, i);
                UIEventListener.Get(item.gameObject).onClick = ItemClickHandler;
            }
        }
        if (null != confirmButton)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        }
        if (null != cancelButton)
        {
            UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
        }
        if (null != equipButton)
        {
            UIEventListener.Get(equipButton).onClick = EquipClickHandler;
        }
    }

    private void ItemClickHandler(GameObject go)
    {
        UISummonBeastBaseMaterialListItem item = go.GetComponent<UISummonBeastBaseMaterialListItem>();
        // Empty slots ignore clicks; filled ones open the item dungeon control for that material.
        if (item != null && item.data != null)
        {
            MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.controlEnabled = true;
            MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.RefreshItem(item.data);
        }
    }

    public void Refresh()
    {
        Refresh(mSummonBeast);
    }

    public virtual void Refresh(SummonBeast summonBeast)
    {
        mSummonBeast = summonBeast;
        int lengh = mSelectedDataList.Length;
        bool isActive = false;
        bool materialEnough = true;
        // isActive becomes true if any material is present; materialEnough turns false once any
        // backpack count falls below the required num.
        for (int i = 0; i < lengh; ++i)
        {
            if (mSelectedDataList[i] != null)
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].RefreshContent(mSelectedDataList[i], i);
                isActive = true;
                // For example, a material that needs 5 while the backpack holds 3 makes
                // materialEnough false.
                if (MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(mSelectedDataList[i].id) < mSelectedDataList[i].num)
                {
                    materialEnough = false;
                }
            }
            else
            {
                itemList[i].gameObject.SetActive(false);
            }
        }
        bool feeEnough = false;
        PkgData.SummonBeastUpgrade upgradeData = null;
        // An owned beast looks up the cost row for Level + 1, an unowned one the row for Level
        // itself.
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId))
        {
            upgradeData = SummonBeastDataManager.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level+1);
        }
        else
        {
            upgradeData = SummonBeastDataManager.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level);
        }
        if (upgradeData != null)
        {
            // feeEnough stays false when there is no upgrade row, so missing cost data keeps the
            // button disabled.
            feeEnough = upgradeData.dwCostMoney <= MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        }
        bool isLevelCanStrengthen = MonoSingleton<SummonBeastManager>.GetInstance().SummonBeastLevelCanStrengthen(summonBeast.Level);
		
        PkgData.SummonBeastData beastData = SummonBeastDataManager.GetInstance().GetSummonBeastData(summonBeast.summonBeastId);
        // Missing beast data leaves the confirm button's visibility as it was. Otherwise the
        // button shows only when the unlock check passes, and is enabled only if all four
        // conditions hold.
        if (beastData != null)
        {
            if (UnlockDataManager.GetInstance().CheckUnlock((PkgCS.UNLOCK_ID_MACRO)beastData.dwUnlockID))
            {
                confirmButton.SetActive(true);
                confirmButton.GetComponent<UIBaseButton>().SetEnable(isActive && materialEnough && feeEnough && isLevelCanStrengthen, true);
            }
            else
            {
                confirmButton.SetActive(false);
            }
        }
		
        // For an owned beast this replaces the earlier enable state with materialEnough alone:
        // owned, with enough materials but too little money, still gives an enabled button.
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId))
        {
            confirmButton.GetComponent<UIBaseButton>().SetEnable(materialEnough, true);
        }

        // The subclass hook runs after the button state is set and before the grids reposition.
        RefreshInfo();

        if (grid != null)
        {
            grid.Reposition();
        }
        if (mBtnList != null)
        {
            mBtnList.Reposition();
        }
    }

    protected virtual void RefreshInfo()
    {
        if (null != nameLabel)
        {
            nameLabel.text = mSummonBeast.name;
        }
    }

    private bool mIsMaterialBagMode = false;
    public void SetMaterialMode(bool value)
    {
        mIsMaterialBagMode = value;
    }

    public virtual void ShowEffect()
    {

    }

    protected virtual void CompleteHandler()
    {
        if (EffectEvent != null)
        {
            EffectEvent();
        }
    }

    protected virtual void ConfirmClickHandler(GameObject go)
    {
        if (ConfirmEvent != null)
        {
            ConfirmEvent();
        }
    }

    protected virtual void CancelClickHandler(GameObject go)
    {
        if (CancelEvent != null)
        {
            CancelEvent();
        }
    }

    protected virtual void EquipClickHandler(GameObject go)
    {
        if (EquipEvent != null)
        {
            EquipEvent();
        }
    }

    public GameObject GetNewbieGuideConfirmGameObject(uint index)
    {
        // For the newbie guide, index 0 gives the confirm button, 1 the cancel button, and any
        // other index gives null.
        if (index == 0)
        {
            return confirmButton;
        }
        else if (index == 1)
        {
            return cancelButton;
        }

        return null;
    }
}
