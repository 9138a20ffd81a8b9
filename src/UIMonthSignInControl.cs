/*
 * Shows a sign-in award panel and keeps it in step with DailySignInMgr. OnPreInitialize registers
 * the award item prefab with UIResourcesPool, wires the description buttons, ties grid completion
 * to a scroll reset and subscribes RefreshContent to the "RefreshContent" notification.
 * RefreshContent reads the config and award list for mSignInID, fills the labels and resizes the
 * pooled award items to the list length. It then marks each item received, signable or not
 * attained by comparing its day with SignCount + 1. Clicking an item that shows the Reward flag
 * sends the sign request, and GetNewbieGuideSignGameObject finds that same item for the guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMonthSignInControl : UIBaseControl
{
    public delegate void CloseDelegate();
    public delegate void MonthSignDelegate();

    public GameObject mBtnDesc;
    public UILabel mLabelTitle;
    public UILabel mLabelTip;
    public UILabel mLabelProgress;
    public UILabel mLabelRule1;
    public UILabel mLabelRule2;
    public UILabel mLabelRule3;
    public UIScrollView scrollView;
    public GameObject mAwardList;
    public UICommAwardDetailPanel mDetailPanel;
    public GameObject mDescPanel;
    public GameObject mDescPanelModal;
    public GameObject mThisPanel;
    public UIEventListener mEvtDescBtn;
    public UIEventListener mEvtDescModal;
    public CloseDelegate mOnClose;
    /// <summary>
    /// Keys every DailySignInMgr.GetInst call in this class; there is only a setter, so the value
    /// is read only from inside the class.
    /// </summary>
    private uint mSignInID = 0;
    public uint SignInID
    {
        set { mSignInID = value; }
    }
    private string mItemPrefabPath = "UIPrefabs/Task/DailySignInAwardItem";
    /// <summary>
    /// Stays -1 until OnPreInitialize registers the prefab; RefreshContent registers it again if
    /// the pool no longer holds this ID.
    /// </summary>
    private int mPrefabID = -1;

    protected override void OnPreInitialize()
    {
        // Registering first gives RefreshContent a valid mPrefabID when it takes item instances.
        mPrefabID = UIResourcesPool.GetInstance().AddPrefab(mItemPrefabPath, 1);
        mEvtDescBtn.onClick = OnClickDesc;
        mEvtDescModal.onClick = OnClickDescModal;
        mAwardList.GetComponent<UIGridExtended>().CompleteEvent += GirdCompleteHandler;

        SignInID = 1;  // 目前写死
        RegisterNotification("RefreshContent", RefreshContent);

    }

    /// <summary>
    /// Closes the detail panel and clears pooled textures, so the panel is closed when the control
    /// is next shown.
    /// </summary>
    protected override void OnControlDisable()
    {
        mDetailPanel.gameObject.SetActive(false);
        UIResourcesPool.GetInstance().ClearAllTexture(false);
    }

    /// <summary>
    /// Raised at the end of RefreshContent unless the caller passes true as the first parameter.
    /// </summary>
    public event MonthSignDelegate CompleteEvent;

    void OnClickDescModal(GameObject go)
    {
        mDescPanel.SetActive(false);
    }

    void OnClickDesc(GameObject go)
    {
        mDescPanel.SetActive(true);
    }

    /// <summary>
    /// Runs after the grid has repositioned, so the scroll view resets against the new layout.
    /// </summary>
    void GirdCompleteHandler()
    {
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Returns with the labels unchanged if there is no config or no award list; otherwise it fills
    /// text, resizes items, sets flags, scrolls and checks the newbie guide.
    /// </summary>
    public void RefreshContent(object[] param)
    {
        if (null == DailySignInMgr.GetInst(mSignInID).CfgData)
            return;

        mLabelTip.text = StringHelper.BytesToString(DailySignInMgr.GetInst(mSignInID).CfgData.szTip);
        mLabelRule1.text = StringHelper.BytesToString(DailySignInMgr.GetInst(mSignInID).CfgData.szRule1);
        mLabelRule2.text = StringHelper.BytesToString(DailySignInMgr.GetInst(mSignInID).CfgData.szRule2);
        mLabelRule3.text = StringHelper.BytesToString(DailySignInMgr.GetInst(mSignInID).CfgData.szRule3);

        uint baseDay = 0;
        // The loop below treats baseDay as the day of item 0, so item i stands for day baseDay +
        // i.
        ListView<DailySignInAwardList> awardList = DailySignInMgr.GetInst(mSignInID).GetDailySignInAwardList(ref baseDay);

        if (null == awardList)
            return;

        // 设置标题
        switch ((PkgData.DailySignInType)(DailySignInMgr.GetInst(mSignInID).CfgData.wType))
        {
            // For this type the title shows the circle index when GetCircleIndex is zero or more,
            // and the progress line shows SignCount as it is.
            case PkgData.DailySignInType.DSIT_RETURN_7_DAY_NORMAL:
                {
                    int circle = DailySignInMgr.GetInst(mSignInID).GetCircleIndex();
                    if (0 > circle)
                    {
                        mLabelTitle.text = Localization.instance.Get("DailySignInPanelTitle");
                    }
                    else
                    {
                        mLabelTitle.text = string.Format(Localization.instance.Get("DailySignInPanelTitleMonthly"), circle);
                    }

                    mLabelProgress.text = string.Format(Localization.instance.Get("DailySignInPanelTipMonthly"), DailySignInMgr.GetInst(mSignInID).SignCount);

                    break;
                }
            default:
                {
                    mLabelTitle.text = Localization.instance.Get("DailySignInPanelTitle");

                    uint curDay = 0;
                    // The check keeps the uint subtraction from wrapping when SignCount is below
                    // baseDay, and the progress then shows 0. Example: baseDay 5 and SignCount 6
                    // give day 2.
                    if (DailySignInMgr.GetInst(mSignInID).SignCount >= baseDay)
                    {
                        curDay = DailySignInMgr.GetInst(mSignInID).SignCount - baseDay + 1; // 这里都是从第1天开始显示的
                    }

                    mLabelProgress.text = string.Format(Localization.instance.Get("DailySignInPanelTip"), curDay);

                    break;
                }
        }

        // 生成Item
        bool changed = false;
        // Existing children are reused. The loop removes items from the front, or takes new pool
        // instances parented under the grid, until the counts match; changed records any of these
        // so the grid is repositioned only when needed.
        List<UICommAwardItem> itemList = new List<UICommAwardItem>(mAwardList.GetComponentsInChildren<UICommAwardItem>());

        while (itemList.Count != awardList.Count)
        {
            if (itemList.Count > awardList.Count)
            {
                GameObject gameObj = itemList[0].gameObject;
                // The handler and content are cleared before the object goes back to the pool, so
                // a reused instance carries no old click target or award.
                itemList[0].SetClickHandler(null);
                itemList[0].RefreshContent(null);
                UIResourcesPool.GetInstance().FreePrefab(gameObj);
                itemList.RemoveAt(0);
            }
            else
            {
                if (!UIResourcesPool.GetInstance().ContainsPrefab(mPrefabID))
                {
                    mPrefabID = UIResourcesPool.GetInstance().AddPrefab(mItemPrefabPath, 1);
                }
                // If the pool gives nothing, no item is added and the loop stops, so the list may
                // hold fewer items than awards.
                GameObject itemObj = UIResourcesPool.GetInstance().GetPrefabInstance(mPrefabID, mAwardList.transform) as GameObject;
                if (null != itemObj)
                {
                    UIDragScrollView dragScrollView = itemObj.GetComponent<UIDragScrollView>();
                    if (null != dragScrollView)
                    {
                        // Dragging an item then scrolls the panel instead of only the item.
                        dragScrollView.scrollView = scrollView;
                    }

                    itemList.Add(itemObj.GetComponent<UICommAwardItem>());
                }
                else
                {
                    break;
                }
            }
            changed = true;
        }

        UICommAwardItem signItem = null;
        UICommAwardItem lastItem = null;
        for (int i = 0; i < awardList.Count && i < itemList.Count; ++i)
        {
            // Only as many awards as there are items after the sizing loop are shown.
            UICommAwardItem awardItem = itemList[i];

            if (null == awardItem)
                continue;

            // Every flag is hidden first because reused items may still show flags from an earlier
            // refresh.
            awardItem.mNumberStr = Localization.instance.Get("MonthDailySignInItemCount");
            awardItem.SetClickHandler(OnClickAward);
            awardItem.HideEmpty = false;
            awardItem.EnableClick = true;
            awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_Received, false);
            awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_Reward, false);

            awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_NOT_Attain, false);

            awardItem.SetTitleTxt(Localization.instance.Get("MonthDailySignInItemTitle", i + 1));

            // Example: baseDay 5 and SignCount 6 give curDay 7. Days 5 and 6 show Received. Day 7
            // shows Reward if CanSign, and otherwise falls to Not Attain with the later days.
            uint day = baseDay + (uint)i;
            uint curDay = 1 + DailySignInMgr.GetInst(mSignInID).SignCount;

            if (DailySignInMgr.GetInst(mSignInID).CanSign() &&
                day == curDay)
            {
                // 可签到奖励, 显示领取按钮
                awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_Reward, true);
            }
            else
                if (day < curDay)
                {
                    // 领取的从几到几天
                    awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_Received, true);
                }
                else
                {
                    awardItem.ShowFlag((uint)UICommAwardItem.ItemFlags.ItemFlag_NOT_Attain, true);

                    // signItem becomes the item just before the first not-attained day. If item 0
                    // is the first not-attained one, lastItem is still null, so the next
                    // not-attained item sets signItem to item 0.
                    if (null == signItem)
                    {
                        signItem = lastItem;
                    }

                }

            // Only the first award of each day is shown; an item whose day has no award is not
            // refreshed.
            if (null != awardList[i] && null != awardList[i].listAward && awardList[i].listAward.Count > 0)
            {
                awardItem.RefreshContent((CommAwardInfo)awardList[i].listAward[0]);
            }

            lastItem = awardItem;
        }

        if (changed)
        {
            mAwardList.GetComponent<UIGridExtended>().Reposition();
        }

        //滚动到置顶位置
        if(signItem != null && scrollView != null)
        {
            // Brings the last reached day into view.
            scrollView.ScrollToShow(signItem.gameObject);
        }

        //触发新手引导
        NewbieGuideManager.GetInstance().CheckTriggerTime(NewbieGuideTriggerTimeType.DAILY_SIGN_IN);

        // CompleteEvent fires when param is null or empty, or when its first element is false.
        if (param == null || param.Length == 0 || !(bool)param[0])
        {
            if (CompleteEvent != null)
            {
                CompleteEvent();
            }
        }
    }

    /// <summary>
    /// Only the item carrying the Reward flag (the signable day) sends a request; other clicks do
    /// nothing here.
    /// </summary>
    void OnClickAward(UICommAwardItem awardItem)
    {
        if (null != awardItem && awardItem.IsFlagShow((uint)UICommAwardItem.ItemFlags.ItemFlag_Reward))
        {
            DailySignInMgr.GetInst(mSignInID).ReqSign();
        }
    }

    /// <summary>
    /// Scans the grid children in order and returns the first one carrying the Reward flag, the
    /// same item OnClickAward accepts; returns null when no day can be signed.
    /// </summary>
    public GameObject GetNewbieGuideSignGameObject()
    {
        int count = mAwardList.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            UICommAwardItem item = mAwardList.transform.GetChild(i).GetComponent<UICommAwardItem>();
            if (null != item && item.IsFlagShow((uint)UICommAwardItem.ItemFlags.ItemFlag_Reward))
            {
                return item.gameObject;
            }
        }

        return null;
    }
}
