/*
 * Runs a reward popup built from pooled items. Awake registers the item prefab and wires the click
 * listener. Notifications either set the close callback or fill the grid. Both refresh methods
 * free the current grid children back to the pool, turn each reward into a BaseGoods, create one
 * item for each successful conversion and reposition the grid. Closing, by click or by the
 * 3-second auto-close timer, cancels the timer, frees the items, disables the control, calls
 * CloseDelegate and asks UIFamilyManager to close the panel.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

public class UIRewardGoodsPanel : UIBaseControl
{
    private string mItemPrefabPath = "UIPrefabs/Common/UIDropCommonItem2";

    public UIGridExtended girdList;

    public UIEventListener clickListener;

    private int mPrefabID = 0;

    public UIEventListener.EmptyDelegate CloseDelegate;

    public GameObject normalTitle;

    public GameObject taskTitle;

    protected override void OnPreInitialize()
    {
        // Expects four values: a count, a CommonRandomReward array, a reward type boxed as an int
        // or as that enum, and an autoClose bool. Any other length is ignored.
        RegisterNotification("REWARD_GOODS_PANEL_REFRENSH_CONTENT", RefreshContentNtf);
        RegisterNotification("SET_CLOSE_DELEGATE", SetCloseDelegate);
    }

    public override void OnDestroy()
    {
        if (MonoSingleton<UICommonManager>.GetInstance().itemTipsControl != null)
        {
            MonoSingleton<UICommonManager>.GetInstance().itemTipsControl.controlEnabled = false;
        }
    }

    void Awake()
    {
        clickListener.onClick = OnHancleClick;
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath ,1);
    }

    protected override void OnControlDisable()
    {
        
    }

    private void SetCloseDelegate(object[] param)
    {
        if (param != null && param.Length == 1)
        {
            // The single value must be an EmptyDelegate, or the cast throws.
            CloseDelegate = (UIEventListener.EmptyDelegate)param[0];
        }
    }

    private void RefreshContentNtf(object[] param)
    {
        if (param != null && param.Length == 4)
        {
            RefreshContent((int)param[0], param[1] as CommonRandomReward[], (FamilyNtfConst.ReawardGoodsType)(int)param[2], (bool)param[3]);
        }
    }

    /// <summary>
    /// 设置抽奖获得道具
    /// </summary>
    /// <param name="listLength"></param>
    /// <param name="awardList"></param>
    public void RefreshContent(int listLength, CommonRandomReward[] awardList, FamilyNtfConst.ReawardGoodsType rewardType = FamilyNtfConst.ReawardGoodsType.Normal, bool autoClose = false)
    {
        if (awardList == null)
            return;

        BaseGoods outTest = null;
        BaseGoodsUtil.SpecialAwardDisplayType testtype = BaseGoodsUtil.SpecialAwardDisplayType.Normal;
        while (girdList.gameObject.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(girdList.gameObject.transform.GetChild(0).gameObject);
        }
        // Unlike RefreshGiftContent, this loop is bounded by listLength alone, so callers must not
        // pass more than awardList.Length.
        for (int i = 0; i < listLength; i++)
        {
            // outTest and testtype are reused on every pass. A reward whose conversion returns
            // false produces no item.
            if (BaseGoodsUtil.TransformForEffect(ref outTest, ref testtype, awardList[i]))
            {
                var obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, girdList.gameObject.transform, true, true, true, true);
                var item = obj.GetComponent<UIDropCommonItem>();
                item.RefreshContentByBaseGood(outTest, false);
            }   
        }
        girdList.Reposition();
        SetTitle(rewardType);
        if (autoClose)
        {
            // The 3-second timer calls TimeOutHandler, and OnHancleClick removes it, so a manual
            // close cancels the auto-close.
            MonoSingleton<Scheduler>.GetInstance().AddTimer(3.0f, false, TimeOutHandler );
        }
    }

    private void TimeOutHandler()
    {
        OnHancleClick(null);
    }

    private void SetTitle(FamilyNtfConst.ReawardGoodsType rewardType)
    {
        if (null != normalTitle)
        {
            // Each title shows only for its own type, so any other type hides both.
            normalTitle.SetActive(FamilyNtfConst.ReawardGoodsType.Normal == rewardType);
        }

        if (null != taskTitle)
        {
            taskTitle.SetActive(FamilyNtfConst.ReawardGoodsType.Family_Task == rewardType);
        }
    }

    /// <summary>
    /// 设置抽奖获得道具
    /// </summary>
    /// <param name="listLength"></param>
    /// <param name="awardList"></param>
    public void RefreshGiftContent(uint listLength, CSFamilyRedPacketGoods[] awardList)
    {
        if (awardList == null)
            return;

        BaseGoods outTest = null;
        BaseGoodsUtil.SpecialAwardDisplayType testtype = BaseGoodsUtil.SpecialAwardDisplayType.Normal;
        while (girdList.gameObject.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(girdList.gameObject.transform.GetChild(0).gameObject);
        }
        // This loop is bounded by both the count and the array length.
        for (int i = 0; i < listLength && i < awardList.Length; i++)
        {
            if (BaseGoodsUtil.TransformGiftForEffect(ref outTest, ref testtype, awardList[i]))
            {
                var obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, girdList.gameObject.transform, true, true, true, true);
                var item = obj.GetComponent<UIDropCommonItem>();
                item.RefreshContentByBaseGood(outTest, false);
            }
        }
        girdList.Reposition();
    }


    private void OnHancleClick(GameObject go)
    {
        // go is null when the timer closes the panel, and it is not used.
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(TimeOutHandler);
        while (girdList.gameObject.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(girdList.gameObject.transform.GetChild(0).gameObject);
        }

        // The control is disabled before CloseDelegate runs.
        controlEnabled = false;

        if (CloseDelegate != null)
        {
            CloseDelegate();
        }
        // The check means closing does not need a UIFamilyManager instance to exist.
        if (MonoSingleton<UIFamilyManager>.HasInstance())
        {
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.REWARD_GOODS_PANEL);
        }
        
    }
}
