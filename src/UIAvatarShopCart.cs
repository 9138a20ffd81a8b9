/*
 * Shows a cart of avatar items that the player can tick or untick, keeps running totals of the
 * full and discounted prices per currency, and reports the ticked items when confirmed. Initialize
 * wires the buttons and registers the row prefab, and it must run before Show, which rebuilds one
 * pooled row per item and computes the starting totals. Each row click changes the totals by that
 * one item through the five-argument CheckMoney. Every path ends in the parameterless CheckMoney,
 * which recomputes set discounts from the ticked rows and redraws the price labels. Confirm and
 * cancel are raised as events, and only cancel hides the cart.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgData;
using PkgCS;

public class UIAvatarShopCart : MonoBehaviour
{
    /// <summary>
    /// Confirm passes the data of every ticked row; Cancel passes null.
    /// </summary>
    public delegate void ShopCartDelegate(ListView<AvatarItemData> list);

    public event ShopCartDelegate ConfirmEvent;
    public event ShopCartDelegate CancelEvent;

    public GameObject confirmButton;
    public GameObject cancelButton;
    public UIGridExtended grid;

    /// <summary>
    /// Pool ID of the row prefab, set by Initialize and read by Show.
    /// </summary>
    private int mPrefabID;
    /// <summary>
    /// Number of ticked rows: Show sets it to the item count because every row starts ticked, and
    /// ItemClickHandler moves it by one per click.
    /// </summary>
    private int mSelectedCount;

    public UILabel titleLabel;
    public UILabel moneyLabel;
    public UILabel diamondLabel;

    public UILabel discountMoneyLabel;
    public UILabel discountDiamondLabel;

    /// <summary>
    /// Full 7-day totals per currency over the ticked rows; the mDiscount fields hold the same sums
    /// with each item's discount price used where it differs from its full price.
    /// </summary>
    public uint mMoney = 0;
    public uint mDiamond = 0;
    public uint mDiscountMoney = 0;
    public uint mDiscountDiamond = 0;

    /// <summary>
    /// Show sets each flag when the list holds at least one item of that currency; while a flag is
    /// false the matching discount total is never added to and stays 0.
    /// </summary>
    public bool bDiamondHasDiscount = false;
    public bool bMoneyHasDiscount = false;

    public UISprite moneyDiscountLine;
    public UISprite diamondDicountLine;

    private ListView<AvatarItemData> selectList;
    public UIGridExtended suitDiscountLableList;
    /// <summary>
    /// Pool ID of the set-discount label prefab, registered by CheckMoney when first needed rather
    /// than in Initialize.
    /// </summary>
    private int mSuitDiscountPrefabID;

    private string mItemPrefabPath = "UIPrefabs/Avatar/UIAvatarShopCartItem";
    /// <summary>
    /// Set discounts that apply to the currently ticked rows, rebuilt by CalculateSuitDiscount on
    /// every parameterless CheckMoney.
    /// </summary>
    private ListView<SuitDiscountData> suitDiscountValueList = new ListView<SuitDiscountData>();
    private string suitDiscountLabelPath = "UIPrefabs/Avatar/UIAvtShopSuitDiscountItem";

    /// <summary>
    /// Uses = rather than +=, so each call replaces any earlier click handler on the two buttons;
    /// the cart ends hidden.
    /// </summary>
    public void Initialize()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;

        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1u);
        Close();
    }

    /// <summary>
    /// Reads selection from the rows' toggles rather than from mSelectedCount, so the list holds
    /// exactly the rows ticked at click time; the cart stays open afterwards.
    /// </summary>
    private void ConfirmClickHandler(GameObject go)
    {
        ListView<AvatarItemData> list = new ListView<AvatarItemData>();

        Transform parent = grid.transform;
        if (parent == null)
        {
            return;
        }
        int count = parent.childCount;
        for (int i = 0; i < count; ++i)
        {
            UIAvatarShopCartItem item = parent.GetChild(i).GetComponent<UIAvatarShopCartItem>();
            if (item != null && item.selected == true)
            {
                list.Add(item.data);
            }
        }

        if (ConfirmEvent != null)
        {
            ConfirmEvent(list);
        }
    }

    private void CancelClickHandler(GameObject go)
    {
        if (CancelEvent != null)
        {
            CancelEvent(null);
        }
        Close();
    }

    public void Show(ListView<AvatarItemData> list, Character character)
    {
        gameObject.SetActive(true);

        Transform parent = grid.transform;
        if (parent == null)
        {
            return;
        }
        // Returns every row left from an earlier Show to the pool; the loop ends only when
        // FreePrefab takes the child out of the grid.
        while (parent.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(parent.GetChild(0).gameObject);
        }

        // Totals and flags are reset so each Show sums the new list only.
        mMoney = mDiamond = 0;
        mDiscountMoney = mDiscountDiamond = 0;

        bDiamondHasDiscount = bMoneyHasDiscount = false;
        // First pass only records which currencies occur; an item with any other cost type is
        // skipped and counts toward neither total.
        int listCount = list.Count;
        for (int i = 0; i < listCount; i++)
        {
            if (list[i].costType == AvatarItemData.CostType.DIAMOND)
                bDiamondHasDiscount = true;
            else if (list[i].costType == AvatarItemData.CostType.MONEY)
                bMoneyHasDiscount = true;
            else
                //表示金钱 钻石数量都为0.按理来说这种是没有可选项的几乎不太可能出现，具体在策划表里边配置
                continue;
        }

        // Second pass builds one row per item and adds its price. Example: diamond items costing
        // 100 (discount price 80) and 50 (discount price 50) give mDiamond 150 and
        // mDiscountDiamond 130.
        for (int i = 0; i < listCount; ++i)
        {
            UIAvatarShopCartItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, parent, true, true, true, true).GetComponent<UIAvatarShopCartItem>();
            if (item == null)
            {
                continue;
            }

            UIEventListener.Get(item.gameObject).onClick = ItemClickHandler;

            // RefreshContent ticks the row, which is why every item's price is added to the totals
            // here.
            item.RefreshContent(list[i], character);
            if (list[i].costType == AvatarItemData.CostType.DIAMOND)
            {
                mDiamond += list[i].costValue7Days;
                if (bDiamondHasDiscount)
                {
                    if (list[i].costValue7Days != list[i].discountCostValue)
                        mDiscountDiamond += list[i].discountCostValue;
                    else
                        mDiscountDiamond += list[i].costValue7Days;
                }
            }
            else if (list[i].costType == AvatarItemData.CostType.MONEY)
            {
                mMoney += list[i].costValue7Days;
                if (bMoneyHasDiscount)
                {
                    if (list[i].costValue7Days != list[i].discountCostValue)
                        mDiscountMoney += list[i].discountCostValue;
                    else
                        mDiscountMoney += list[i].costValue7Days;
                }
            }
        }
        grid.Reposition();

        // Confirm starts enabled because every row starts ticked.
        confirmButton.GetComponent<UIBaseButton>().SetEnable(true, false);

        mSelectedCount = list.Count;
        // Keeps the whole list, not just the ticked rows; set-discount checks run against the
        // ticked rows instead.
        selectList = list;

        RefreshTitle();
        // Totals are already complete here, so this overload only recomputes set discounts and
        // redraws the labels.
        CheckMoney();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips the row's tick, keeps mSelectedCount in step, disables confirm when nothing is ticked,
    /// and applies only this item's price change instead of summing all rows again.
    /// </summary>
    private void ItemClickHandler(GameObject go)
    {
        UIAvatarShopCartItem item = go.GetComponent<UIAvatarShopCartItem>();
        if (item == null || item.data == null)
        {
            return;
        }

        item.selected = !item.selected;

        if (item.selected)
        {
            mSelectedCount++;
        }
        else
        {
            mSelectedCount--;
        }

        if (mSelectedCount == 0)
        {
            confirmButton.GetComponent<UIBaseButton>().SetEnable(false, false);
        }
        else
        {
            confirmButton.GetComponent<UIBaseButton>().SetEnable(true, false);
        }

        RefreshTitle();
        // isAdd is the new tick state: ticking adds the item's prices, unticking subtracts them.
        CheckMoney(item.data.costValue7Days, item.data.discountCostValue, item.data.costType, item.selected, item.data.discountType);
    }

    private void RefreshTitle()
    {
        // The count is wrapped in NGUI colour tags so it renders red.
        titleLabel.text = "当前保存的人物形象中有[ff0000]" + mSelectedCount + "[-]件崭新炫装";
    }

    /// <summary>
    /// Adds or subtracts one item's full and discount prices with the same rule Show uses, so the
    /// totals match a fresh sum over the ticked rows. Example: from 150 and 130, unticking the
    /// 100/80 diamond item leaves 50 and 50, so the strike-through then hides because both totals
    /// match.
    /// </summary>
    private void CheckMoney(uint value, uint discountValue, AvatarItemData.CostType costType, bool isAdd, AvatarItemData.DiscountType discountType = default(AvatarItemData.DiscountType))
    {
        if (costType == AvatarItemData.CostType.DIAMOND)
        {
            if (isAdd)
            {
                mDiamond += value;
                if (bDiamondHasDiscount)
                {
                    if (value != discountValue)
                        mDiscountDiamond += discountValue;
                    else
                        mDiscountDiamond += value;
                }
            }
            else
            {
                mDiamond -= value;
                if (bDiamondHasDiscount)
                {
                    if (value != discountValue)
                        mDiscountDiamond -= discountValue;
                    else
                        mDiscountDiamond -= value;
                }
            }
        }
        else if (costType == AvatarItemData.CostType.MONEY)
        {
            if (isAdd)
            {
                mMoney += value;
                if (bMoneyHasDiscount)
                {
                    if (value != discountValue)
                        mDiscountMoney += discountValue;
                    else
                        mDiscountMoney += value;
                }
            }
            else
            {
                mMoney -= value;
                if (bMoneyHasDiscount)
                {
                    if (value != discountValue)
                        mDiscountMoney -= discountValue;
                    else
                        mDiscountMoney -= value;
                }
            }
        }
        CheckMoney();
    }

    /// <summary>
    /// Recomputes set discounts from the rows ticked now, replaces the set-discount labels, then
    /// redraws both currency rows; where full and discount totals differ, the full total is struck
    /// through and the discount total shown beside it.
    /// </summary>
    private void CheckMoney()
    {
        ListView<AvatarItemData> tickedList = new ListView<AvatarItemData>();
        Transform parent = grid.transform;
        for (int i = 0; i < parent.childCount; ++i)
        {
            UIAvatarShopCartItem item = parent.GetChild(i).GetComponent<UIAvatarShopCartItem>();
            if (item != null && item.selected)
            {
                tickedList.Add(item.data);
            }
        }
        // Old labels are freed after the calculation, which only reads row data.
        CalculateSuitDiscount(tickedList);
        ClearSuitValueList();
        uint suitDiscountTotal = 0;
        for (int i = 0; i < suitDiscountValueList.Count; ++i)
        {
            if (suitDiscountValueList[i] == null)
            {
                continue;
            }
            // Registers the label prefab on first use, and again whenever the pool no longer holds
            // it.
            if (!MonoSingleton<UIResourcesPool>.GetInstance().ContainsPrefab(mSuitDiscountPrefabID))
            {
                mSuitDiscountPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(suitDiscountLabelPath, 1u);
            }
            GameObject labelObject = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mSuitDiscountPrefabID, suitDiscountLableList.transform, true, true, true, true);
            if (labelObject != null)
            {
                labelObject.SetActive(true);
                UILabel label = labelObject.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = Localization.instance.Get("BuySuitDiscount", new object[] { suitDiscountValueList[i].name, suitDiscountValueList[i].discount });
                }
            }
            // Set discounts are summed for the diamond row only; the money row ignores them.
            suitDiscountTotal += suitDiscountValueList[i].discount;
        }
        suitDiscountLableList.Reposition();

        moneyLabel.text = mMoney.ToString();
        diamondLabel.text = mDiamond.ToString();
        if (mMoney != mDiscountMoney && mDiscountMoney >= 0)
        {
            moneyDiscountLine.gameObject.SetActive(true);
            // The strike-through line is sized to the full-price label so it spans the number.
            moneyDiscountLine.width = moneyLabel.width;
            discountMoneyLabel.gameObject.SetActive(true);
            discountMoneyLabel.text = mDiscountMoney.ToString();
        }
        else
        {
            moneyDiscountLine.gameObject.SetActive(false);
            discountMoneyLabel.gameObject.SetActive(false);
        }



        if (mDiamond != mDiscountDiamond && mDiscountDiamond >= 0)
        {
            diamondDicountLine.gameObject.SetActive(true);
            diamondDicountLine.width = diamondLabel.width;
            discountDiamondLabel.gameObject.SetActive(true);
            discountDiamondLabel.text = mDiscountDiamond.ToString();
        }
        else
        {
            diamondDicountLine.gameObject.SetActive(false);
            discountDiamondLabel.gameObject.SetActive(false);
        }

        // When a set discount applies, the diamond row is redrawn: the struck figure becomes the
        // price before sets (the discount total if one is shown, else the full total) and the new
        // figure subtracts the set discounts. Example: mDiamond 150, mDiscountDiamond 130 and sets
        // worth 20 show 130 struck through and 110.
        if (suitDiscountTotal != 0)
        {
            uint diamondBeforeSuit = 0;
            if (mDiamond != mDiscountDiamond && mDiscountDiamond >= 0)
            {
                diamondBeforeSuit = mDiscountDiamond;
            }
            else
            {
                diamondBeforeSuit = mDiamond;
            }
            diamondLabel.text = diamondBeforeSuit.ToString();
            diamondDicountLine.gameObject.SetActive(true);
            diamondDicountLine.width = diamondLabel.width;
            discountDiamondLabel.gameObject.SetActive(true);
            discountDiamondLabel.text = (diamondBeforeSuit - suitDiscountTotal).ToString();
        }
    }

    /// <summary>
    /// Collects every suit whose parts all appear in sourceList, with its discount and name. A null
    /// part entry or a part missing from the list rules the suit out, while a suit whose part list
    /// is null counts as complete; with no suit list the result stays empty.
    /// </summary>
    private void CalculateSuitDiscount(ListView<AvatarItemData> sourceList)
    {
        suitDiscountValueList.Clear();
        ListView<AvatarItemData> suitList = AvatarDataManager.GetInstance().GetAvatarItemDataList(AvatarPartType.AVATAR_PART_SUIT);
        if (suitList == null)
        {
            return;
        }
        for (int i = 0; i < suitList.Count; ++i)
        {
            AvatarItemData suit = suitList[i];
            if (suit == null)
            {
                continue;
            }
            ListView<AvatarItemData> partList = AvatarDataManager.GetInstance().GetSuitAvatarContainsList(suit);
            bool allContained = true;
            if (partList != null)
            {
                for (int j = 0; j < partList.Count; ++j)
                {
                    // The loop keeps going after a miss; only the final flag is read.
                    if (partList[j] == null || !sourceList.Contains(partList[j]))
                    {
                        allContained = false;
                    }
                }
            }
            if (allContained)
            {
                uint discount = AvatarDataManager.GetInstance().GetSuitDiscount(suit);
                suitDiscountValueList.Add(new SuitDiscountData(discount, suit.name));
            }
        }
    }

    /// <summary>
    /// Returns every set-discount label to the pool, walking from the last child so a child leaving
    /// the list cannot shift the indices still to visit.
    /// </summary>
    private void ClearSuitValueList()
    {
        int count = suitDiscountLableList.transform.childCount;
        for (int i = count - 1; i >= 0; --i)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(suitDiscountLableList.transform.GetChild(i).gameObject);
        }
    }
}
