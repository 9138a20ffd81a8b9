using PkgCS;

/// <summary>
/// One avatar item (a part in one slot), a row of the avatar item table
/// (Resources/Config/AvatarItem.txt), with whether the account owns it.
/// </summary>
public class AvatarItemData
{
    public uint itemId;
    public AvatarPartType partType;
    public int partID;
    /// <summary>What the item is told apart by, per its part's bResClassify (0: fits everyone).</summary>
    public uint classifyType;
    /// <summary>Free to choose when a role is created.</summary>
    public bool initialOptional;
    /// <summary>How the avatar shop offers it.</summary>
    public SellType showInShop;
    /// <summary>The account owns it.</summary>
    public bool own;

    /// <summary>What the item is paid with.</summary>
    public enum CostType
    {
        MONEY,
        DIAMOND,
        RMB,
    }

    /// <summary>Whether a sale price applies (inside discountStartTime..discountEndTime).</summary>
    public enum DiscountType
    {
        None,
        Sole,
    }

    /// <summary>How the shop offers an item: not at all, always, or only between startTime and endTime.</summary>
    public enum SellType
    {
        Disable,
        Show,
        TimeShow,
    }

    public string name;
    public string desc;
    /// <summary>Property bonus the item gives (0: none).</summary>
    public uint proID;

    public CostType costType;
    /// <summary>Prices for 7 days, 30 days and for good.</summary>
    public uint costValue7Days;
    public uint costValue30Days;
    public uint costValueForever;

    public DiscountType discountType;
    /// <summary>The sale price.</summary>
    public uint discountCostValue;
    /// <summary>The sale price as a share of the 7-day price, in hundredths of a percent (8000: 80%).</summary>
    public uint sellDiscount;
    public ulong discountStartTime;
    public ulong discountEndTime;
    /// <summary>For a suit: the diamonds taken off when all its parts are bought together.</summary>
    public uint suitDiscount;

    /// <summary>The window of a SellType.TimeShow item.</summary>
    public ulong startTime;
    public ulong endTime;

    /// <summary>Only limitNum can be sold; sellCnt have been.</summary>
    public bool sellLimit;
    public int limitNum;
    public uint sellCnt;

    /// <summary>Owned only for a while (a trial); expireTime says until when.</summary>
    public bool temporyOwn;
    public ulong expireTime;
    /// <summary>When a bought item runs out (0: never).</summary>
    public ulong avatarEndTime;
    /// <summary>How long the player chose to buy it for in the shop cart.</summary>
    public AVATARBUYTYPE buyType;

    /// <summary>The price of the duration picked in the shop cart.</summary>
    public uint costMoney;
    /// <summary>avatarEndTime as it was before the cart changed it, put back when the cart closes.</summary>
    public ulong mCacheEndTime;
    /// <summary>The table version of the item, sent with a purchase so the server can refuse an out-of-date price.</summary>
    public int version;
    /// <summary>Where the shop lists the item: higher first.</summary>
    public int displayLayer;
    /// <summary>The leader level needed to buy the item.</summary>
    public uint m_buyLimitLevel;

    /// <summary>For a suit: the partID of its hair, chest and cloak parts (0: the suit has none there).</summary>
    public int HairPartId;
    public int ChestPartId;
    public int CloakPartId;
}
