/*
 * Shows one cart entry with its icon, a marker for items with a stat bonus, and three pooled
 * duration options for 7 days, 30 days and forever, of which only forever is shown and selected
 * after Refresh. The entry hands each option its index, the shared m_IsBeSelect flags, the
 * shopping cart and itself, so the options and this entry work on the same selection state.
 * RefreshSelectState rebuilds the options from those flags and takes the previously chosen
 * option's price out of the cart's diamond total. Awake registers the option prefab, so it has to
 * run before Refresh.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIAvatarShopCartBuyItem : MonoBehaviour
{
    private string mBuyTypeItemPath = "UIPrefabs/Avatar/AvatarBuyItemType";
    private int mBuyTypeItemID;
    public Transform mBuyTypeList;

    /// <summary>
    /// Indexed 0 for 7 days, 1 for 30 days and 2 for forever, matching the index given to each
    /// option and SwithIndexToType.
    /// </summary>
    public bool[] m_IsBeSelect = new bool[3];//max choose 3 item

    public UITexture icon;
    public UISprite m_addProSprite;//增加属性图标

    public UIAvatarShoppingCart m_avatarShoppingCart;

    /// <summary>
    /// 上次选中的序号
    /// </summary>
    public short m_laseSelectIndex;

    /// <summary>
    /// 当前选中的序号
    /// </summary>
    public short m_curSelectIndex;

    public AvatarItemData data { get; private set; }

    void Awake()
    {
        mBuyTypeItemID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mBuyTypeItemPath, 1u);
        // -1 means no earlier option is recorded, so RefreshSelectState subtracts nothing.
        m_laseSelectIndex = -1;
    }

    void OnEnable()
    {
        // Cleared on every enable so a reused entry does not keep an earlier choice.
        m_laseSelectIndex = -1;
        for (int i = 0; i < 3; i++)
        {
            m_IsBeSelect[i] = false;
        }
    }

    public void Refresh(AvatarItemData avatarItemData, Character character, UIAvatarShoppingCart shoppingCart)
    {
        data = avatarItemData;

        m_avatarShoppingCart = shoppingCart;

        string iconUrl = AvatarDataManager.GetInstance().GetIconString(avatarItemData, character);
        if (iconUrl != null)
        {
            Texture2D iconTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetAvatorIconTexture(iconUrl);
            icon.mainTexture = iconTexture;
        }
        else
        {
            icon.mainTexture = null;
        }
        // A proID above 0 shows the bonus marker.
        if (avatarItemData.proID > 0)
        {
            m_addProSprite.gameObject.SetActive(true);
        }
        else
        {
            m_addProSprite.gameObject.SetActive(false);
        }
        // Removes the options from an earlier call; the loop ends only once FreePrefab takes the
        // child out of mBuyTypeList.
        while (mBuyTypeList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(mBuyTypeList.GetChild(0).gameObject);
        }
        UIAvatarBuyItemType sevenDaysOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        sevenDaysOption.Refresh(Localization.instance.Get("AVATAR_BUY_DAYS_7"), data.costValue7Days, false, m_avatarShoppingCart, data, m_IsBeSelect, 0, this);
        // The 7-day and 30-day options are built but hidden; only the forever option stays
        // visible.
        sevenDaysOption.gameObject.SetActive(false);

        UIAvatarBuyItemType thirtyDaysOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        thirtyDaysOption.Refresh(Localization.instance.Get("AVATAR_BUY_DAYS_30"), data.costValue30Days, false, m_avatarShoppingCart, data, m_IsBeSelect, 1, this);
        thirtyDaysOption.gameObject.SetActive(false);

        UIAvatarBuyItemType foreverOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        foreverOption.Refresh(Localization.instance.Get("FOREVER"), data.costValueForever, false, m_avatarShoppingCart, data, m_IsBeSelect, 2, this);
        // Every option is built unselected, then forever is selected here.
        foreverOption.SetSelectItem(true);

        mBuyTypeList.GetComponent<UIGridExtended>().Reposition();
    }


    /// <summary>
    /// Unlike Refresh, each option gets its current flag, so the rebuilt options keep the
    /// selection.
    /// </summary>
    public void RefreshSelectState()
    {
        while (mBuyTypeList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(mBuyTypeList.GetChild(0).gameObject);
        }
        UIAvatarBuyItemType sevenDaysOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        sevenDaysOption.Refresh(Localization.instance.Get("AVATAR_BUY_DAYS_7"), data.costValue7Days, m_IsBeSelect[0], m_avatarShoppingCart, data, m_IsBeSelect, 0, this);
        sevenDaysOption.gameObject.SetActive(false);

        UIAvatarBuyItemType thirtyDaysOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        thirtyDaysOption.Refresh(Localization.instance.Get("AVATAR_BUY_DAYS_30"), data.costValue30Days, m_IsBeSelect[1], m_avatarShoppingCart, data, m_IsBeSelect, 1, this);
        thirtyDaysOption.gameObject.SetActive(false);

        UIAvatarBuyItemType foreverOption = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBuyTypeItemID, mBuyTypeList, true, true, true, true).GetComponent<UIAvatarBuyItemType>();
        foreverOption.Refresh(Localization.instance.Get("FOREVER"), data.costValueForever, m_IsBeSelect[2], m_avatarShoppingCart, data, m_IsBeSelect, 2, this);

        // The cart label's text is the running total; uint.Parse throws if it is not a plain
        // non-negative whole number. Example: label 500 with forever as the previous option
        // costing 120 becomes 380, which is also stored as m_confirmPrice.
        uint oldTotalCost = uint.Parse(m_avatarShoppingCart.needPayDiamondLabel.text);

        if (m_laseSelectIndex != -1)
        {
            if (m_laseSelectIndex == 0)
            {
                m_avatarShoppingCart.needPayDiamondLabel.text = (oldTotalCost - data.costValue7Days).ToString();
            }
            else if (m_laseSelectIndex == 1)
            {
                m_avatarShoppingCart.needPayDiamondLabel.text = (oldTotalCost - data.costValue30Days).ToString();
            }
            else if (m_laseSelectIndex == 2)
            {
                m_avatarShoppingCart.needPayDiamondLabel.text = (oldTotalCost - data.costValueForever).ToString();
            }
        }
        // m_confirmPrice is read back from the label so both hold the same number, whether or not
        // a price was subtracted.
        m_avatarShoppingCart.m_confirmPrice = uint.Parse(m_avatarShoppingCart.needPayDiamondLabel.text);
        mBuyTypeList.GetComponent<UIGridExtended>().Reposition();
    }

    /// <summary>
    /// Any index outside 0 to 2 yields the enum's default value.
    /// </summary>
    private AVATARBUYTYPE SwithIndexToType(short index)
    {
        switch (index)
        {
            case 0:
                return AVATARBUYTYPE.AVATARBUYTYPE_7DAY;
            case 1:
                return AVATARBUYTYPE.AVATARBUYTYPE_30DAY;
            case 2:
                return AVATARBUYTYPE.AVATARBUYTYPE_FOREVER;
            default:
                return default(AVATARBUYTYPE);
        }
    }

}
