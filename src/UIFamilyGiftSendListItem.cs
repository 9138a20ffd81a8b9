/*
 * Shows one family gift configuration as a list row: icon, name, today's price, sender
 * requirements and a strip of pooled reward items. Init must run before RefreshContent, because it
 * wires the send button, registers the reward prefab with the shared pool and decides whether the
 * reward strip scrolls by itself or passes drags to the parent list. RefreshContent stores the
 * gift data, reads today's send count, fills the labels and rebuilds the strip. Pressing send runs
 * five checks in a fixed order, then hands this gift's data to the member selection control.
 * OnDestroy frees the pool entry that Init registered.
 */
using PkgCS;
using System;
using UnityEngine;

/// <summary>
/// 赠送礼物列表
/// </summary>
public class UIFamilyGiftSendListItem : ScrollViewAdapterItemBase
{
    string itemPrefabPath = "UIPrefabs/Task/TaskAwardItem";    
    /// <summary>
    /// Passed to AddPrefab as the count for the reward item prefab.
    /// </summary>
    const int PREFAB_NUM = 10;
    /// <summary>
    /// Threshold on dwGoodsCount: gifts with this many goods or fewer get no scrolling reward strip
    /// of their own.
    /// </summary>
    const int SHOW_GOOD_LENGTH = 5;

    public UITexture giftIcon;
    public UILabel giftName;
    public UILabel price;
    public UILabel needLevel;
    public UILabel needJoinTime;
    public UILabel needMinTargetCount;
    public UIEventListener sendBtn;

    public Transform awardList;            // 奖励列表    

    private int ItemPrefabPathID;
    private UIResourcesPool mUIResourcesPool;
    private UIScrollView mScrollView;            // 礼物内容滚动条
    private UIScrollView mParentScrollView;      // 礼物列表滚动条
    private UIDoubleClipPanel awardListDoubleClip;// 双方向ClipPanel
    private UIGridExtended awardListGridExtended;
    /// <summary>
    /// Set by RefreshContent and read by every check and by InitItem, so it must be set before the
    /// send button can do anything useful.
    /// </summary>
    private CSFamilyRedPacketData giftConfigData;
    /// <summary>
    /// Read once per RefreshContent from FamilyMapManager and used as the index into Price; the
    /// checks reuse this cached value and do not fetch it again.
    /// </summary>
    private uint alreadyBuyCount;// 已经购买的次数

    private bool mIsInit;

    /// <summary>
    /// Runs the checks in order: right, buy count, level, member count, join time. The first one
    /// that fails shows its own tip and stops the rest, so the player sees one message at a time.
    /// </summary>
    private void onSendBtn(GameObject obj)
    {
        if (!checkRight())
        {
            return;
        }
        if (!checkBuyCount())
        {
            return;
        }
        if (!checkSenderLevel())
        {
            return;
        }
        if (!checkMemberCount())
        {
            return;
        }
        if (!checkJoinTime())
        {
            return;
        }
        // On success the gift list tab control is switched off and the member selection control is
        // switched on, then filled with this row's gift data.
        UIFamilyManager familyManager = Assets.Scripts.Common.MonoSingleton<UIFamilyManager>.GetInstance();
        familyManager.familyGiftListTabControl.controlEnabled = false;

        Assets.Scripts.Common.MonoSingleton<UIFamilyManager>.GetInstance().familyGiftSelectMemberControl.controlEnabled = true;
        Assets.Scripts.Common.Singleton<UIFamilyManagerRegister>.GetInstance().familyGiftSelectMemberControl.RefreshContent(giftConfigData);

    }
    // 检查权限
    private bool checkRight()
    {
        // Permission to send comes from FamilyManager's right check for the send red packet right.
        if (Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().CheckFamilyRight(FamilyRightType.FAMILY_RIGHT_SEND_RED_PACKET))
        {
            return true;
        }
        else
        {
            string msg = Localization.instance.Get("FAMILY_GIFT_NO_RIGHT");
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(msg);
            return false;
        }
    }
    // 检查等级
    private bool checkSenderLevel()
    {
        // The leader character's level must be at least dwSenderMinLevel. For example, level 30
        // passes against 30 and fails against 31.
        if (Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level >= giftConfigData.dwSenderMinLevel)
        {
            return true;
        }
        else
        {
            string msg = Localization.instance.Get("CSERR_FAMILY_REDPACKET_MEMBER_LEVEL_ERROR");
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(msg);
            return false;
        }
    }
    // 消耗（当天有限次数）
    private bool checkBuyCount()
    {
        // *友情提示dwPriceCount，Price长度一致
        if (alreadyBuyCount >= 0 && alreadyBuyCount < giftConfigData.dwPriceCount && alreadyBuyCount < giftConfigData.Price.Length)
        {
            // The count must be below both dwPriceCount and the Price length. For example, with
            // dwPriceCount 3 and three prices, counts 0, 1 and 2 pass and 3 shows the sold out
            // tip.
            return true;
        }
        else
        {
            string msg = Localization.instance.Get("FAMILY_GIFT_SOLD_OUT_TODAY");
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(msg);
            return false;
        }
    }
    // 成员人数
    private bool checkMemberCount()
    {
        // Counts every entry in the family member list, which is compared with the gift's minimum
        // target count.
        int memberCount = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetFamilyMemberList().Count;
        if (memberCount >= giftConfigData.dwMinTargetCount)
        {
            return true;
        }
        else
        {
            // The tip is formatted with the required member count.
            string msg = Localization.instance.Get("FAMILY_GIFT_MEMBER_NOT_ENOUGH", giftConfigData.dwMinTargetCount);
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(msg);
            return false;
        }
    }
    // 加入家族时间
    private bool checkJoinTime()
    {
        // Looks up the local leader's own member record by its character code to get the join
        // time.
        FamilyMemberInfo memInfo = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code);
        ulong joinTime = memInfo.joinTime;
        ulong curSS = HeartBeat.Instance.CurrentServerLocalSec;
        // Seconds since joining, from server local time. For example, joinTime 1000 and now 4600
        // gives 3600, which passes a dwSenderMinJoinSec of 3600.
        ulong joinedSecond = curSS - joinTime;
        if (joinedSecond >= giftConfigData.dwSenderMinJoinSec)
        {
            return true;
        }
        else
        {
            // The tip is formatted with the same text that the needJoinTime label shows.
            string msg = Localization.instance.Get("FAMILY_GIFT_JOIN_TIME_NOT_ENOUGH", GetNeedJoinTimeString(giftConfigData));
            Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(msg);
            return false;
        }
    }
    public void ClearContent()
    {
        // Returns pooled reward items one at a time. The loop depends on FreePrefab taking child 0
        // off awardList, and does nothing until Init has set the pool.
        while (null != awardList && awardList.childCount != 0 && mUIResourcesPool != null)
        {
            mUIResourcesPool.FreePrefab(awardList.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Items with at most SHOW_GOOD_LENGTH goods switch off their own scroll view, clip panel and
    /// UIPanel, so their rewards drag the parent list instead; larger sets keep a nested scroll
    /// view clipped against the parent panel.
    /// </summary>
    public void Init(UIPanel parentPanel, CSFamilyRedPacketData data)
    {
        // Assigning rather than adding the handler means a second Init does not stack click
        // handlers.
        sendBtn.onClick = this.onSendBtn;

        mUIResourcesPool = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance();
        // The returned ID is what InitItem and OnDestroy use to reach this prefab in the pool.
        ItemPrefabPathID = mUIResourcesPool.AddPrefab(itemPrefabPath, PREFAB_NUM);

        mParentScrollView = parentPanel.GetComponent<UIScrollView>();
        awardListDoubleClip= awardList.GetComponent<UIDoubleClipPanel>();
        UIPanel awardListPanel = awardList.GetComponent<UIPanel>();
        awardListGridExtended = awardList.GetComponent<UIGridExtended>();
     
        mScrollView = awardList.GetComponent<UIScrollView>();
        // For small gifts, the scroll view and double clip panel are disabled and nulled, so
        // RefreshContent and InitItem skip them. The strip's own UIPanel is disabled too.
        if (data.dwGoodsCount <= SHOW_GOOD_LENGTH)
        {
            mScrollView.enabled = false;
            mScrollView = null;
            awardListDoubleClip.enabled = false;
            awardListDoubleClip = null;
            awardListPanel.enabled = false;
        }
        else
        {
            awardListPanel.enabled = true;
            mScrollView.enabled = true;
            awardListDoubleClip.enabled = true;
            // Larger gifts keep their own panel, scroll view and double clip panel, and the clip
            // panel is given the parent panel.
            awardListDoubleClip.Init(parentPanel);
            awardListPanel.EnableScrollStrategy();
        }

    }
    public void RefreshContent(CSFamilyRedPacketData data)
    {
        // Stored even when null. A null value skips the labels, clears the strip and returns.
        this.giftConfigData = data;

        if (data!=null)
        {
            if (giftIcon != null)
            {
                giftIcon.mainTexture = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture((ushort)data.dwIconID);
            }        

            // The send count is looked up by gift ID, cast to ushort.
            alreadyBuyCount = Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().GetGiftSendCount((ushort)data.dwID);
            if (giftName != null)
            {
                giftName.text = StringHelper.BytesToString(data.szName);
            }            
            // Uses the same bounds as checkBuyCount. For example, count 1 with Price {10, 20, 30}
            // and dwPriceCount 3 shows 20. Count 3 shows the sold out text instead.
            if (alreadyBuyCount >= 0 && this.giftConfigData != null && alreadyBuyCount < giftConfigData.dwPriceCount && alreadyBuyCount < giftConfigData.Price.Length)
            {
                price.text = data.Price[alreadyBuyCount].ToString();
            }
            else
            {
                price.text = Localization.instance.Get("FAMILY_GIFT_SOLD_OUT_TODAY");
            }
            if (needJoinTime != null)
            {
                needJoinTime.text = GetNeedJoinTimeString(data);
            }
            if (needLevel != null)
            {
                needLevel.text = data.dwSenderMinLevel.ToString();
            }            
            if (needMinTargetCount != null)
            {
                needMinTargetCount.text = data.dwMinTargetCount.ToString();
            }
        }
        // Old reward items go back to the pool before new ones are taken, so one row never shows
        // two sets.
        ClearContent();       
        if (this.giftConfigData == null)
        {
            return;
        }
        
        if (data != null && data.astGoods != null && data.dwGoodsCount > 0
            && data.astGoods.Length > 0 && awardList != null)
        {

            // Bounded by both dwGoodsCount and the array length, so a count larger than astGoods
            // cannot index past its end. Null entries are skipped.
            for (int i = 0; i < data.dwGoodsCount && i < data.astGoods.Length; i++)
            {
                CSFamilyRedPacketGoods singleGift = data.astGoods[i];
                if (singleGift == null)
                {
                    continue;
                }

                BaseGoods baseGoods = BaseGoodsUtil.CreateBaseGoods((GoodsType)singleGift.dwType,singleGift.dwID, singleGift.dwCount);
                InitItem(baseGoods);                
            }

            if (awardListGridExtended != null)
            {
                // Lays out the grid once, after all items exist. The own scroll view, present only
                // for large gifts, is then reset to its start.
                awardListGridExtended.Reposition();
            }
            if (mScrollView != null)
            {
                mScrollView.ResetPosition(false);
            }
        }

    }

    /// <summary>
    /// Under one hour, the whole minutes are shown and seconds dropped: 1800 s gives 30 and 90 s
    /// gives 1. From one hour up, fractional TotalHours is shown: 5400 s gives 1.5.
    /// </summary>
    private string GetNeedJoinTimeString(CSFamilyRedPacketData data)
    {
        string timeMessage = string.Empty;
        TimeSpan timespan = TimeSpan.FromSeconds(data.dwSenderMinJoinSec);
        if (timespan.TotalHours < 1)
        {
            timeMessage = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_MINUTE", timespan.Minutes);
        }
        else
        {
            timeMessage = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_HOUR", timespan.TotalHours);
        }
        return timeMessage;
    }


    /// <summary>
    /// Takes a pooled reward item under awardList, fills it, and points its drag at the parent list
    /// for small gifts or at the strip's own scroll view for large ones. The drag target is left
    /// unchanged when that scroll view is null.
    /// </summary>
    private UICommAwardItem InitItem(BaseGoods data)
    {
        UICommAwardItem item = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, awardList).GetComponent<UICommAwardItem>();
        if (item != null)
        {
            item.RefreshContentByBaseGood(data);
            if (giftConfigData != null && giftConfigData.dwGoodsCount <= SHOW_GOOD_LENGTH)
            {
                if (mParentScrollView != null)
                {
                    item.GetComponent<UIDragScrollView>().scrollView = mParentScrollView;
                }
            }
            else
            {
                if (mScrollView != null)
                {
                    item.GetComponent<UIDragScrollView>().scrollView = mScrollView;
                }
            }
        }

        return item;
    }

    /// <summary>
    /// Releases the pool entry registered in Init.
    /// </summary>
    private void OnDestroy()
    {
        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }
}
