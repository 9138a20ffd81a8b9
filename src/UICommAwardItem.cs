using UnityEngine;

/// <summary>
/// One award box shared by the award lists: the goods' icon, count, name and quality border. The
/// sign-in list also gives it a title, a tap handler and flags (received, claimable, not reached).
/// </summary>
public class UICommAwardItem : MonoBehaviour
{
    public delegate void ClickDelegate(UICommAwardItem item);

    /// <summary>The flags a box can show, one bit each.</summary>
    public enum ItemFlags : uint
    {
        ItemFlag_Received = 1,
        ItemFlag_Reward = 2,
        ItemFlag_NOT_Attain = 4
    }

    public UITexture icon;
    public UILabel numLabel;
    public UILabel nameLabel;
    public UIBaseGoodsBorder border = new UIBaseGoodsBorder();
    public UILabel titleLabel;
    public GameObject receivedFlag;
    public GameObject rewardFlag;
    public GameObject notAttainFlag;

    /// <summary>The count label's text ({0}: the count); empty shows the bare count.</summary>
    public string mNumberStr = string.Empty;
    /// <summary>Whether an empty box hides itself.</summary>
    public bool HideEmpty;
    /// <summary>Whether a tap calls the click handler.</summary>
    public bool EnableClick;

    private ClickDelegate mClickHandler;
    private uint mFlags;

    /// <summary>Shows a goods object; null clears the box.</summary>
    public void RefreshContentByBaseGood(BaseGoods goods)
    {
        if (goods == null)
        {
            icon.mainTexture = null;
            numLabel.text = string.Empty;
            nameLabel.text = string.Empty;
            border.Formart(false, 1u);
            if (HideEmpty)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        if (HideEmpty)
        {
            gameObject.SetActive(true);
        }
        icon.mainTexture = goods.GetIconTextrue();
        numLabel.text = string.IsNullOrEmpty(mNumberStr) ? goods.num.ToString() : string.Format(mNumberStr, goods.num);
        nameLabel.text = goods.name;
        bool pieced = goods.goodsType == BaseGoods.GoodsType.ITEM && (goods as BaseItem).isPieced;
        border.Formart(pieced, goods.GetQuality());
    }

    /// <summary>Shows an award; null (or an award of a kind that is no goods) clears the box.</summary>
    public void RefreshContent(CommAwardInfo info)
    {
        BaseGoods goods = null;
        if (info != null)
        {
            goods = BaseGoodsUtil.CreateAwardGoods((PkgData.DungeonAwardType)info.dwType, info.dwID, info.dwNum);
        }
        RefreshContentByBaseGood(goods);
    }

    /// <summary>
    /// The award a draw's reward stands for: gold as DA_MONEY of its amount, an item or an
    /// equipment as DA_ITEM / DA_EQUIP of its id and count, a hero as one DA_HERO of its id; null
    /// for a null reward or one of no known type.
    /// </summary>
    public static CommAwardInfo RandomAward2CommAwardInfo(PkgCS.CommonRandomReward award)
    {
        if (award == null || award.stGoodsInfo == null)
        {
            return null;
        }
        PkgCS.CSGoodsInfo goods = award.stGoodsInfo;
        CommAwardInfo info = new CommAwardInfo();
        switch ((PkgCS.RandomRewardType)award.wType)
        {
            case PkgCS.RandomRewardType.RANDOM_REWARD_TYPE_MONEY:
                info.dwType = (uint)PkgData.DungeonAwardType.DA_MONEY;
                info.dwNum = goods.dwMoney;
                return info;
            case PkgCS.RandomRewardType.RANDOM_REWARD_TYPE_ITEM:
                if (goods.stItem == null)
                {
                    return null;
                }
                info.dwType = (uint)PkgData.DungeonAwardType.DA_ITEM;
                info.dwID = goods.stItem.dwId;
                info.dwNum = goods.stItem.dwNum;
                return info;
            case PkgCS.RandomRewardType.RANDOM_REWARD_TYPE_EQUIP:
                if (goods.stEquip == null)
                {
                    return null;
                }
                info.dwType = (uint)PkgData.DungeonAwardType.DA_EQUIP;
                info.dwID = goods.stEquip.dwId;
                info.dwNum = goods.stEquip.dwNum;
                return info;
            case PkgCS.RandomRewardType.RANDOM_REWARD_TYPE_PET:
                if (goods.stPetData == null)
                {
                    return null;
                }
                info.dwType = (uint)PkgData.DungeonAwardType.DA_HERO;
                info.dwID = goods.stPetData.wResID;
                info.dwNum = 1;
                return info;
            default:
                return null;
        }
    }

    /// <summary>The title over the box.</summary>
    public void SetTitleTxt(string text)
    {
        titleLabel.text = text;
    }

    /// <summary>Who hears a tap on the box (null: nobody).</summary>
    public void SetClickHandler(ClickDelegate handler)
    {
        mClickHandler = handler;
        UIEventListener.Get(gameObject).onClick = ClickHandler;
    }

    /// <summary>Shows or hides one flag (an ItemFlags value).</summary>
    public void ShowFlag(uint flag, bool show)
    {
        if (show)
        {
            mFlags |= flag;
        }
        else
        {
            mFlags &= ~flag;
        }
        receivedFlag.SetActive(IsFlagShow((uint)ItemFlags.ItemFlag_Received));
        rewardFlag.SetActive(IsFlagShow((uint)ItemFlags.ItemFlag_Reward));
        notAttainFlag.SetActive(IsFlagShow((uint)ItemFlags.ItemFlag_NOT_Attain));
    }

    public bool IsFlagShow(uint flag)
    {
        return (mFlags & flag) != 0;
    }

    private void ClickHandler(GameObject go)
    {
        if (EnableClick && mClickHandler != null)
        {
            mClickHandler(this);
        }
    }
}
