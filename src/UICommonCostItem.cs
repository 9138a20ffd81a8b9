using UnityEngine;

/// <summary>
/// One cost cell: the goods' icon and border, "owned/needed" (red while short) and its diamond
/// price for one missing piece; selecting it shows the selection frame.
/// </summary>
public class UICommonCostItem : MonoBehaviour
{
    public UITexture icon;

    public GameObject selectedIcon;

    public UILabel amountLabel;

    public UIBaseGoodsBorder baseGoodsBorder;

    private bool mSelected;

    /// <summary>The goods shown; its num is the amount owned.</summary>
    public BaseGoods data
    {
        get;
        private set;
    }

    public uint needNum
    {
        get;
        private set;
    }

    /// <summary>Diamonds for one missing piece (0 when it cannot be bought).</summary>
    public uint singleDiamondCost
    {
        get;
        private set;
    }

    /// <summary>Shows baseGoods (num = owned) against needNum; a null entry shows an empty cell.</summary>
    public void RefreshContent(BaseGoods baseGoods, uint needNum, uint singleDiamondCost)
    {
        this.data = baseGoods;
        this.needNum = needNum;
        this.singleDiamondCost = singleDiamondCost;
        if (baseGoods == null)
        {
            this.icon.mainTexture = null;
            this.amountLabel.gameObject.SetActive(false);
            return;
        }
        this.icon.mainTexture = baseGoods.GetIconTextrue();
        this.amountLabel.gameObject.SetActive(true);
        this.amountLabel.text = baseGoods.num + "/" + needNum;
        this.amountLabel.color = (needNum > baseGoods.num) ? Color.red : Color.white;
        if (null != this.baseGoodsBorder)
        {
            this.baseGoodsBorder.Formart(false, baseGoods.GetQuality());
        }
    }

    public bool selected
    {
        get
        {
            return this.mSelected;
        }
        set
        {
            if (null != this.selectedIcon)
            {
                this.selectedIcon.SetActive(value);
            }
            this.mSelected = value;
        }
    }
}
