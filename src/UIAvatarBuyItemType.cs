/*
 * Represents one purchase-duration option for an avatar item in the shopping cart. The switch
 * methods map index 0 to 7 days, 1 to 30 days and 2 to forever. Refresh stores the state the
 * option edits: the cart's diamond-total label, the item data, a selection array shared with the
 * sibling options, and the parent buy item. Toggling runs SelectItem, which adjusts the label
 * total by the price, sets the data's buy type, cost and end time, adds or removes the data in the
 * cart list, clears the other options' flags, and refreshes the parent. Refresh must run before
 * any click or SetSelectItem.
 */
using UnityEngine;

using Assets.Scripts.Common;
using PkgCS;

public class UIAvatarBuyItemType : MonoBehaviour {
    #region vars
    public UIToggle toggleSelect;
    public UILabel costLabel;
    public UILabel daysLabel;

    private UILabel mNeedPayLabel;
    /// <summary>
    /// Diamond cost of this option; it is added to or taken from the label total on each toggle.
    /// </summary>
    private uint    price;

    private AvatarItemData m_data;
    private UIAvatarShoppingCart m_shoppingCart;
    /// <summary>
    /// Shared flag array indexed by mIndex; SetOtherIndexUnselect reads indexes 0 to 2, so it needs
    /// at least three entries.
    /// </summary>
    private bool[]      mIsSelected;
    private ushort      mIndex;
    /// <summary>
    /// The item's end time captured at Refresh; 0 selects the fresh-purchase path in SelectItem.
    /// </summary>
    private ulong       mHaveBuyTime;

    private UIAvatarShopCartBuyItem m_shoppingBuyItem;
    #endregion

	// Use this for initialization
	void Awake () {
        toggleSelect.value = false;
        toggleSelect.GetComponent<UIEventListener>().onClick = SelectItem;
	}

    public void Refresh(string days,uint price,bool isSelect,UIAvatarShoppingCart shoppingCart, AvatarItemData avatarItemData, bool[] isSelected, ushort index,UIAvatarShopCartBuyItem shopCartBuyItem)
    {
        daysLabel.text = days;
        // A price of 0 shows the localized free text instead of a number.
        costLabel.text = price > 0 ? price.ToString() : Localization.instance.Get("LotteryFree");
        toggleSelect.value = isSelect;

        mNeedPayLabel = shoppingCart.needPayDiamondLabel;
        this.price = price;
        m_data = avatarItemData;
        m_shoppingCart = shoppingCart;
        
        mIsSelected = isSelected;
        mIndex = index;
        m_shoppingBuyItem = shopCartBuyItem;
        mHaveBuyTime = m_data.avatarEndTime;
    }

    public void SetSelectItem(bool selected)
    {
        toggleSelect.value = selected;
        // Runs the same logic as a click, using the toggle value just set.
        SelectItem(null);
    }

    void SelectItem(GameObject go)
    {
        // The current end time is cached before this selection overwrites it.
        m_data.mCacheEndTime = m_data.avatarEndTime;

        // The label text is the running total, so it must hold a plain unsigned number. For
        // example, "100" with price 30 becomes "130" on select and "100" again on deselect.
        uint needNum = uint.Parse(mNeedPayLabel.text);
        if (toggleSelect.value)
        {
            mNeedPayLabel.text = (needNum + price).ToString();
            mIsSelected[mIndex] = true;
            // Both branches set the same fields; the only difference is that the data is added to
            // the cart list when absent, so it appears once.
            if (m_shoppingCart.mShopCartList.Contains(m_data))
            {
                m_data.buyType = SwithIndexToType(); 
                m_data.costMoney = GetCostMoneyByIndex();
                // An unbought item ends at server time plus the duration. A bought item picking 30
                // days ends at its old end time plus 2592000 seconds. Picking forever on a bought
                // item sets the end time to 0.
                if (mHaveBuyTime == 0)
                {
                    m_data.avatarEndTime = ComputeExpireTime();
                }
                else
                {
                    if(mIndex == 0 || mIndex == 1)
                    {
                        m_data.avatarEndTime = mHaveBuyTime + ComputeExpireAddTime();
                    }
                    else
                    {
                        m_data.avatarEndTime = 0;
                    }
                }
            }
            else
            {
                m_data.buyType = SwithIndexToType();
                m_data.costMoney = GetCostMoneyByIndex();
                if (mHaveBuyTime == 0)
                {
                    m_data.avatarEndTime = ComputeExpireTime();
                }
                else
                {
                    if (mIndex == 0 || mIndex == 1)
                    {
                        m_data.avatarEndTime = mHaveBuyTime + ComputeExpireAddTime();
                    }
                    else
                    {
                        m_data.avatarEndTime = 0;
                    }
                }
                m_shoppingCart.mShopCartList.Add(m_data);
            }
            m_shoppingBuyItem.m_curSelectIndex = (short)mIndex;
        }
        else
        {
            // Deselecting resets the buy type, removes the data from the cart and sets both parent
            // indexes to -1.
            m_data.buyType = AVATARBUYTYPE.AVATARBUYTYPE_NONE;
            mNeedPayLabel.text = (needNum - price).ToString();
            mIsSelected[mIndex] = false;
            m_shoppingCart.mShopCartList.Remove(m_data);
            m_shoppingBuyItem.m_laseSelectIndex = -1;
            m_shoppingBuyItem.m_curSelectIndex = -1;
        }

        // Other options are cleared after this one is handled; the last one found set is recorded
        // as the parent's m_laseSelectIndex.
        SetOtherIndexUnselect();
        m_shoppingBuyItem.RefreshSelectState();
    }

    void SetOtherIndexUnselect()
    {
        for (int i = 0; i < 3; i++)
        { 
            if(mIndex == i)
            {
                continue;
            }
            if (mIsSelected[i])
            {
                m_shoppingBuyItem.m_laseSelectIndex = (short)i;
                mIsSelected[i] = false;
            }
        }
    }
    
    AVATARBUYTYPE SwithIndexToType()
    {
        switch (mIndex)
        {
            case 0:
                return AVATARBUYTYPE.AVATARBUYTYPE_7DAY;                 
            case 1:
                return AVATARBUYTYPE.AVATARBUYTYPE_30DAY;                   
            case 2:
                return AVATARBUYTYPE.AVATARBUYTYPE_FOREVER;                      
            default:
                return AVATARBUYTYPE.AVATARBUYTYPE_NONE;                    
        }
    }

    uint GetCostMoneyByIndex()
    {
        switch (mIndex)
        {
            case 0:
                return m_data.costValue7Days;
            case 1:
                return m_data.costValue30Days;
            case 2:
                return m_data.costValueForever;
            default:
                return 0;
        }
    }

    ulong ComputeExpireTime()
    {
        ulong curSeconds = HeartBeat.Instance.CurrentServerSec;
        switch (mIndex)
        {
            case 0:
                // 7 days is 604800 seconds and 30 days is 2592000; forever returns 0, which
                // becomes the end time.
                return curSeconds + 7 * 24 * 3600;
            case 1:
                return curSeconds + 30 * 24 * 3600;
            case 2:
                return 0;
            default:
                return 0;
        }
    }

    ulong ComputeExpireAddTime()
    {
        switch (mIndex)
        {
            case 0:
                // Added to an existing end time; forever adds nothing.
                return 7 * 24 * 3600;
            case 1:
                return 30 * 24 * 3600;
            case 2:
                return 0;
            default:
                return 0;
        }
    }

}
