/*
 * Draws one row of the shop cart: the item's icon, which currency it costs and its 7-day price,
 * with the full price struck through beside a discounted one while a single-item discount is
 * running. The row's ticked state lives in the toggle, which the cart reads and writes through
 * selected.
 */
using UnityEngine;
using PkgCS;
using Assets.Scripts.Common;

public class UIAvatarShopCartItem : MonoBehaviour
{
    public UITexture icon;
    public UIToggle checkToggle;
    public GameObject moneyIcon;
    public GameObject diamondIcon;

    public UILabel costLabel;
    public UILabel discountCostLabel;
    public UISprite discountLine;

    public AvatarItemData data { get; private set; }

    public void RefreshContent(AvatarItemData data, Character character)
    {
        // Every row starts ticked, which the cart's starting totals rely on.
        checkToggle.value = true;

        this.data = data;

        string iconUrl = AvatarDataManager.GetInstance().GetIconString(data, character);
        if (iconUrl != null)
        {
            Texture2D temp = MonoSingleton<UIResourcesPool>.GetInstance().GetAvatorIconTexture(iconUrl);
            icon.mainTexture = temp;
        }
        else
        {
            icon.mainTexture = null;
        }

        // Any other cost type leaves both icons as they were.
        if (data.costType == AvatarItemData.CostType.MONEY)
        {
            moneyIcon.SetActive(true);
            diamondIcon.SetActive(false);
        }
        else if (data.costType == AvatarItemData.CostType.DIAMOND)
        {
            moneyIcon.SetActive(false);
            diamondIcon.SetActive(true);
        }
        // The discount shows only for the Sole type and when now lies strictly between the start
        // and end times.
        if (data.discountType == AvatarItemData.DiscountType.Sole && UITools.Now(0) > data.discountStartTime && UITools.Now(0) < data.discountEndTime)
        {
            // A suit whose suit cost discount is zero shows its full price only.
            if (data.partType == AvatarPartType.AVATAR_PART_SUIT
                && AvatarDataManager.GetInstance().GetSuitCostDiscount(data) == 0)
            {
                costLabel.text = data.costValue7Days.ToString();
                discountCostLabel.gameObject.SetActive(false);
                discountLine.gameObject.SetActive(false);
            }
            else
            {
                discountLine.gameObject.SetActive(true);
                discountLine.width = costLabel.width;
                // sellDiscount is scaled by 10000: cost 200 with sellDiscount 8000 gives 200 *
                // 8000 / 10000 = 160, with integer division rounding down.
                uint discountValue = data.costValue7Days * data.sellDiscount / 10000;
                costLabel.text = data.costValue7Days.ToString();
                discountCostLabel.text = discountValue.ToString();
                discountCostLabel.gameObject.SetActive(true);
            }
        }
        else
        {
            costLabel.text = data.costValue7Days.ToString();
            discountCostLabel.gameObject.SetActive(false);
            discountLine.gameObject.SetActive(false);
        }
    }

    public bool selected
    {
        get { return checkToggle.value; }
        set { checkToggle.value = value; }
    }
}
