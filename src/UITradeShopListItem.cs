/*
 * Fills one trade shop row from a TradeShopItem and keeps that item in data so RefreshContent()
 * can redraw it. The price is coloured by IsCurrencyEnough, which compares the cost with the
 * leader's balance in the item's currency. Sigil goods are drawn as a rune model under RuneTrans
 * with the icon hidden. Other goods free any rune models left there and show the icon with a
 * quality border.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UITradeShopListItem : MonoBehaviour
{
    public TradeShopItem data
    {
        get;
        private set;
    }

    public void RefreshContent(TradeShopItem tradeShopItem)
    {
        // A null item leaves the row and data untouched, so the parameterless overload does
        // nothing before the first fill.
        if (tradeShopItem == null) return;
        data = tradeShopItem;
        if (tradeShopItem.baseShopGoods != null)
        {
            icon.mainTexture = tradeShopItem.baseShopGoods.GetIconTextrue();
            numLabel.text = tradeShopItem.baseShopGoods.num.ToString();
        }
        priceLabel.text = tradeShopItem.cost.ToString();
        priceLabel.color = UITools.GetMoneyColor(IsCurrencyEnough(tradeShopItem));

        if (currencyTypeLabel != null)
        {
            for(int i = 0, iMax = currencyTypeLabel.Length;i < iMax; i++)
            {
                // Markers are indexed from zero and currency codes from one: a currencyType of
                // value 2 turns on marker 1 and turns off all the others.
                if (i == (int)tradeShopItem.currencyType - 1)
                {
                    currencyTypeLabel[i].SetActive(true);
                }
                else
                {
                    currencyTypeLabel[i].SetActive(false);
                }
            }
        }

        sellIcon.SetActive(tradeShopItem.isSell);
        bool pieced = false;
        if (data.baseShopGoods != null && data.baseShopGoods.goodsType == BaseGoods.GoodsType.ITEM)
        {
            // Only ITEM goods carry the pieced flag, read through a cast to BaseItem; every other
            // kind keeps false.
            pieced = (data.baseShopGoods as BaseItem).isPieced;
        }

        if (tradeShopItem.baseShopGoods != null && tradeShopItem.baseShopGoods.goodsType == BaseGoods.GoodsType.GT_SIGIL)
        {
            var sigil = Singleton<RuneDataMgr>.GetInstance().GetSigilData(tradeShopItem.baseShopGoods.id);
            // Sigils always use the normal frame, formatted with the sigil's rank from
            // RuneDataMgr.
            baseGoodsBorder.pieceGameObject.SetActive(false);
            baseGoodsBorder.normalGameObject.SetActive(true);
            UITools.FormartRuneBorder(baseGoodsBorder.normalBorder,sigil.bRank);
            RuneTools.PutRuneOnTrans(RuneTrans,tradeShopItem.baseShopGoods.id);
        }
        else
        {
            // Rune models left over from an earlier sigil fill are handed back to UIResourcesPool
            // one child at a time.
            while (RuneTrans.childCount != 0)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(RuneTrans.GetChild(0).gameObject);
            }
            if (tradeShopItem.baseShopGoods != null && null != baseGoodsBorder)
            {
                baseGoodsBorder.Formart(pieced, tradeShopItem.baseShopGoods.GetQuality());
            }
        }

        if (data.baseShopGoods != null && null != nameLabel)
        {
            nameLabel.text = data.baseShopGoods.name;
        }

        if (null != labelDiscount)
        {
            float discount = 1.0f;
            // The discount is a fraction and is shown times ten: 0.8 is passed as 8 to
            // TradeShopDiscountLabel.
            if (tradeShopItem.GetDiscount(out discount))
            {
                labelDiscount.gameObject.SetActive(true);
                labelDiscount.text = Localization.instance.Get("TradeShopDiscountLabel", discount * 10f);
            }
            else
            {
                labelDiscount.gameObject.SetActive(false);
            }
        }

        if (data.baseShopGoods != null && data.baseShopGoods.goodsType == BaseGoods.GoodsType.GT_SIGIL)
        {
            icon.gameObject.SetActive(false);
        }
        else
        {
            icon.gameObject.SetActive(true);
        }
    }

    public void RefreshContent()
    {
        RefreshContent(data);
    }

    public bool selected
    {
        set { selectedGameObject.SetActive(value); }
    }

    private bool IsCurrencyEnough(TradeShopItem item)
    {
        // A currency outside the four cases keeps total at 0, so any nonzero cost reads as not
        // affordable and a cost of 0 reads as affordable.
        uint price = item.cost;

        uint total = 0;

        switch (item.currencyType)
        {
            case(PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY):
                total = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
                break;
            case(PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND):
                total = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond;
                break;
            case(PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU):
                total = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mReputation;
                break;
            case(PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU):
                total = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mKungFuCoin;
                break;
        }

        // Example: a cost of 500 with 480 in the balance gives false, which GetMoneyColor turns
        // into the row's price colour.
        if (total >= price) return true;

        return false;
    }

    /// <summary>
    /// labelDiscount, currencyTypeLabel and nameLabel are null-checked before use; baseGoodsBorder
    /// is checked only on the non-sigil path.
    /// </summary>
    public UILabel labelDiscount;
    public UITexture icon;
    public UILabel numLabel;
    public GameObject[] currencyTypeLabel;
    public UILabel priceLabel;
    public GameObject sellIcon;
    public GameObject selectedGameObject;
    public UIBaseGoodsBorder baseGoodsBorder;
    public UILabel nameLabel;
    public Transform RuneTrans;
}
