/*
 * Fills one avatar shop cell from an AvatarItemData. The three-argument RefreshContent stores the
 * index and data, loads the icon texture through the resource pool, and then calls the
 * parameterless RefreshContent, which switches between an owned layout and a purchasable layout.
 * Owned items show either permanent ownership or the remaining time. Purchasable items go through
 * CanBuyDescribe, which sets the currency icon, the price, the discount window and the stock
 * limit. Countdowns for expiry, discount and timed sale round the remaining time up to whole
 * minutes, hours or days, and they are written through SetLabelListTxt, which also makes the label
 * visible.
 */
using Assets.Scripts.Common;
using UnityEngine;
using System;

public class UIAvatarShopItem : MonoBehaviour
{
    public UITexture icon;
    public GameObject background;
    public GameObject selectedBackground;
    public UILabel costLabel;
    public UILabel discountCostLabel;
    public GameObject moneyIcon;
    public GameObject diamondIcon;
    public GameObject ownState;
    public GameObject unownState;
    public UILabel desc;
    public UILabel endTime;
    public UILabel limitNum;
    public UILabel ExpireTimeLabel;
    public UILabel DiscountTimeLabel;
    public UILabel notSellLabel;
    public UISprite AddProIcon;
    public UILabel ownLabel;

    private bool mUseLocalTime = true;

    /// <summary>
    /// Assigned only by the three-argument RefreshContent. The list reads it to match the selected
    /// part and to report clicks.
    /// </summary>
    public AvatarItemData data { get; private set; }
    /// <summary>
    /// Position given by the caller. The list offsets it by one when it inserts a leading entry.
    /// </summary>
    public int index { get; private set; }

    /// <summary>
    /// Redraws every label and state from the current data without reloading the icon, so the list
    /// can update all cells in place. With null data nothing changes.
    /// </summary>
    public void RefreshContent()
    {
        if (data != null)
        {
            //处理加强标志
            if (data.proID > 0)
            {
                AddProIcon.gameObject.SetActive(true);
            }
            else
            {
                AddProIcon.gameObject.SetActive(false);
            }

            //处理显示状态和价格
            if (data.own)//已拥有
            {
                // Every purchase-related widget is hidden first; the temporary-ownership branch
                // below may turn some of them back on.
                ownState.SetActive(true);
                unownState.SetActive(false);
                desc.gameObject.SetActive(false);
                limitNum.gameObject.SetActive(false);
                endTime.gameObject.SetActive(false);
                
                limitNum.gameObject.SetActive(false);
                desc.gameObject.SetActive(false);
                ExpireTimeLabel.gameObject.SetActive(false);
                notSellLabel.gameObject.SetActive(false);
                DiscountTimeLabel.gameObject.SetActive(false);
                
                if (data.temporyOwn)//临时拥有
                {
                    //临时：不可出售 | 未出售：已拥有（包装在出售界面）临时：剩余时间
                    ExpireTimeLabel.gameObject.SetActive(true);

                    // Remaining time is measured against UITools.Now. The label is written only
                    // while expireTime is still in the future.
                    ulong expireTime = UITools.Now(0);
                    if (data.expireTime > expireTime)
                    {
                        expireTime = data.expireTime - expireTime;
                        TimeSpan span = TimeSpan.FromSeconds(expireTime);
                        // Each unit is rounded up by adding one: 90 seconds gives Minutes = 1 and
                        // shows 2, and 2 days 5 hours gives Days = 2 and shows 3.
                        if (span.Days < 1)
                        {
                            if (span.Hours < 1)
                            {
                                SetLabelListTxt(ExpireTimeLabel, Localization.instance.Get("AvatarExpireTimeMinute", span.Minutes + 1));
                            }
                            else
                            {
                                SetLabelListTxt(ExpireTimeLabel, Localization.instance.Get("AvatarExpireTimeHour", span.Hours + 1));
                            }
                        }
                        else
                        {
                            SetLabelListTxt(ExpireTimeLabel, Localization.instance.Get("AvatarExpireTimeDay", span.Days + 1));
                        }
                    }

                    // A temporary item marked Disable hides both state panels and shows the
                    // not-for-sale label. Otherwise CanBuyDescribe swaps in the unowned panel so
                    // the item can be bought permanently.
                    if (data.showInShop == AvatarItemData.SellType.Disable)//不可出售
                    {
                        notSellLabel.gameObject.SetActive(true);
                        ownState.SetActive(false);
                        unownState.SetActive(false);

                    }
                    else//未出售 
                    {
                        CanBuyDescribe();
                    }
                }
                else
                {
                    ExpireTimeLabel.gameObject.SetActive(false);
                }

                // 时限道具时间显示
                if (data.avatarEndTime == 0)
                {
                    // An avatarEndTime of 0 means ownership with no time limit.
                    ownLabel.text = Localization.instance.Get("ItemTipsCharacterOwn");
                }
                else
                {
                    // The ownership countdown uses the server clock from HeartBeat, unlike the
                    // other countdowns here, which use UITools.Now.
                    ulong currentTime = HeartBeat.Instance.CurrentServerSec;
                    ulong timeIntervalSecond = data.avatarEndTime - currentTime;

                    if (data.avatarEndTime < currentTime)
                    {
                        ownLabel.text = Localization.instance.Get("AVATAR_EXPIRETIME");
                    }
                    else
                    {
                        const ulong DAY_SECOND = 3600 * 24;
                        // For a day or more, integer division gives whole days: 90000 seconds /
                        // 86400 shows 1.
                        if (timeIntervalSecond >= DAY_SECOND)
                        {
                            ownLabel.text = Localization.instance.Get("AVATAR_REMAIN_TIME", (timeIntervalSecond / DAY_SECOND).ToString());
                        }
                        else
                        {
                            // Below a day the text is hh:mm with both parts floored: 5400 seconds
                            // gives hour 1 and minute 30, shown as "01:30".
                            int hour = Mathf.FloorToInt(timeIntervalSecond / 60f / 60f);
                            int minute = Mathf.FloorToInt((timeIntervalSecond - 3600f * hour) / 60f);
                            ownLabel.text = hour.ToString().PadLeft(2, '0') + ":" + minute.ToString().PadLeft(2, '0');
                        }
                    }
                }
            }
            else//未拥有 可购买 显示价格 或者 折扣相关信息
            {
                ExpireTimeLabel.gameObject.SetActive(false);
                // Items that are not owned always take the purchase layout.
                CanBuyDescribe();
            }
        }
    }

    /// <summary>
    /// Shows the unowned panel and sets the description, currency icon, price, any active discount
    /// and remaining stock. Both the not-owned path and the temporary-but-sellable path call it.
    /// </summary>
    private void CanBuyDescribe()
    {
        ownState.SetActive(false);
        unownState.SetActive(true);

        notSellLabel.gameObject.SetActive(false);

        // The description is shown only when it is non-empty; an active discount below may
        // overwrite or hide it.
        if (!string.IsNullOrEmpty(data.desc))
        {
            desc.text = data.desc;
            desc.gameObject.SetActive(true);
        }
        else
        {
            desc.gameObject.SetActive(false);
        }

        //价格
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

        // A cost of 0 or less shows the localized "LotteryFree" text instead of a number.
        costLabel.text = data.costValueForever > 0 ? data.costValueForever.ToString() : Localization.instance.Get("LotteryFree");

        ulong nowTime = UITools.Now(0);

        //折扣时间
        if (data.discountType == AvatarItemData.DiscountType.Sole && nowTime > data.discountStartTime && nowTime < data.discountEndTime)
        {
            // A suit whose computed discounted cost is 0 is treated as not discounted: the regular
            // price shows and the description is hidden.
            if (data.partType == PkgCS.AvatarPartType.AVATAR_PART_SUIT &&
                (AvatarDataManager.GetInstance().GetSuitCostDiscount(data)) == 0)
            {
                desc.gameObject.SetActive(false);
                discountCostLabel.gameObject.SetActive(false);
                costLabel.gameObject.SetActive(true);
                DiscountTimeLabel.gameObject.SetActive(false);
            }
            else
            {
                desc.text = "折扣";
                desc.gameObject.SetActive(true);
                // Suits take their discounted price from AvatarDataManager; other parts use
                // discountCostValue directly.
                if (data.partType == PkgCS.AvatarPartType.AVATAR_PART_SUIT)
                {
                    discountCostLabel.text = AvatarDataManager.GetInstance().GetSuitCostDiscount(data).ToString();
                }
                else
                {
                    discountCostLabel.text = data.discountCostValue.ToString();
                }
                discountCostLabel.gameObject.SetActive(true);
                costLabel.gameObject.SetActive(false);
                DiscountTimeLabel.gameObject.SetActive(true);


                // The time is read again before the discount countdown is built, using the same
                // round-up rule as the expiry label.
                nowTime = UITools.Now(0);
                if (data.discountEndTime > nowTime)
                {
                    nowTime = data.discountEndTime - nowTime;
                    TimeSpan span = TimeSpan.FromSeconds(nowTime);
                    if (span.Days < 1)
                    {
                        if (span.Hours < 1)
                        {
                            SetLabelListTxt(DiscountTimeLabel, Localization.instance.Get("AvatarDiscountTimeMinute", span.Minutes + 1));
                        }
                        else
                        {
                            SetLabelListTxt(DiscountTimeLabel, Localization.instance.Get("AvatarDiscountTimeHour", span.Hours + 1));
                        }
                    }
                    else
                    {
                        SetLabelListTxt(DiscountTimeLabel, Localization.instance.Get("AvatarDiscountDay", span.Days + 1));
                    }
                }
            }

            //折扣状态下，不显示时限
            ExpireTimeLabel.gameObject.SetActive(false);
        }
        else
        {
            // Outside a discount window, only the regular price label is shown.
            costLabel.gameObject.SetActive(true);
            discountCostLabel.gameObject.SetActive(false);
            DiscountTimeLabel.gameObject.SetActive(false);
        }

        // Remaining stock is limitNum minus sellCnt. With a limit of 5 and 3 sold, the label shows
        // 2; at 0 or below, the whole cell GameObject is hidden.
        if (data.sellLimit)
        {
            if ((data.limitNum - data.sellCnt) <= 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                limitNum.text = Localization.instance.Get("AvatarNumLimit", data.limitNum - data.sellCnt);
                limitNum.gameObject.SetActive(true);
            }
        }
        else
        {
            limitNum.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Binds a cell to its list position and data, resolves the icon for the given character, then
    /// redraws the labels.
    /// </summary>
    public void RefreshContent(int index, AvatarItemData data, Character character)
    {
        this.index = index;
        this.data = data;
        // Null data clears only the icon; labels keep whatever they showed before.
        if (data == null)
        {
            icon.mainTexture = null;
        }
        else
        {
            // The icon name depends on the character. A null name leaves the cell without a
            // texture.
            string iconString = AvatarDataManager.GetInstance().GetIconString(data, character);
            if (iconString != null)
            {
                Texture2D texture = MonoSingleton<UIResourcesPool>.GetInstance().GetAvatorIconTexture(iconString);
                icon.mainTexture = texture;
            }
            else
            {
                icon.mainTexture = null;
            }
            RefreshContent();



            // The sale end countdown is shown only for TimeShow items the player does not own.
            if (data.showInShop == AvatarItemData.SellType.TimeShow && !data.own)
            {
                RefreshLeftTime();
            }
            else
            {
                endTime.gameObject.SetActive(false);
            }
        }
    }

    public void OnDisable()
    {
        // The texture is released only when this object itself was deactivated. If only a parent
        // was disabled, activeSelf stays true and the icon is kept.
        if (!gameObject.activeSelf)
        {
            icon.mainTexture = null;
        }
    }

    /// <summary>
    /// Write-only: it just toggles the selected background. The list keeps track of which cell is
    /// selected.
    /// </summary>
    public bool selected
    {
        set
        {
            selectedBackground.SetActive(value);
        }
    }

    /// <summary>
    /// Writes the sale countdown only while the time is after startTime and no later than endTime.
    /// Outside that range the endTime label is left as it was.
    /// </summary>
    private void RefreshLeftTime()
    {
        ulong nowTime = UITools.Now(0);

        if (data.startTime < nowTime && data.endTime >= nowTime)
        {
            // endTime
            endTime.gameObject.SetActive(true);
            nowTime = data.endTime - nowTime;
            if (nowTime > 0)
            {
                TimeSpan span = TimeSpan.FromSeconds(nowTime);
                if (span.Days < 1)
                {
                    if (span.Hours < 1)
                    {
                        SetLabelListTxt(endTime, Localization.instance.Get("AvatarLeftTimeMinute", span.Minutes + 1));
                    }
                    else
                    {
                        SetLabelListTxt(endTime, Localization.instance.Get("AvatarLeftTimeHour", span.Hours + 1));
                    }
                }
                else
                {
                    SetLabelListTxt(endTime, Localization.instance.Get("AvatarLeftTimeDay", span.Days + 1));
                }
            }
        }
    }


    /// <summary>
    /// 设置列表的描述文本
    /// </summary>
    public void SetLabelListTxt(UILabel listLabel, string txt)
    {
        // A null label is ignored. Otherwise the text is set and the label is made visible, so
        // callers never need to activate it separately.
        if (null == listLabel)
        {
            return;
        }
        listLabel.text = txt;
        listLabel.gameObject.SetActive(true);
    }
}
