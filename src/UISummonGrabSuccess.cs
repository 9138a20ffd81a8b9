/*
 * Shows the result of a summon chip rob. Refresh sets the success or fail title, names the robbed
 * player and the chip, adds the chip to the backpack and puts the first award into every gift box.
 * Clicking a box reveals the rest of the awards in the other boxes and adds the first award to the
 * backpack. bOpenBox gates the back button, which returns to the mail view or the grab panel
 * depending on bMailGrab. bShare makes the share invite go out only once.
 */
using UnityEngine;
using Assets.Scripts.Common;

//抢夺结果控件
public class UISummonGrabSuccess : MonoBehaviour
{
	
    public UILabel title;
    public UILabel describe;
    public UIEventListener backBtn;
    public UIEventListener shareBtn;
    public UIGridExtended giftListGrid;

    //奖励列表
    public UISummonBeastGrabGiftItem[] giftList;
    /// <summary>
    /// bShare is set after the first invite; bOpenBox is set once a box is opened or when there are
    /// no awards.
    /// </summary>
    private bool bShare = false;
    private ListView<BaseGoods> goods = null;
    private bool bOpenBox = false;
    public GameObject grabFailTitle;
    public GameObject grabSuccessTileGo;

    void Start()
    {
        backBtn.onClick = OnHandleBack;
        shareBtn.onClick = OnHandleShareWords;
    }
	BaseGoods awardGoods;
    /// <summary>
    /// The titles are switched before the null check, so a null result still shows the success or
    /// fail title.
    /// </summary>
    public void Refresh(PkgCS.CSDoRobSummonBeastChipRes result, bool bGrabSuccess = true)
    {
        bOpenBox = false;
        bShare = false;
        if (bGrabSuccess)
        {
            grabSuccessTileGo.SetActive(true);
            grabFailTitle.SetActive(false);
        }
        else
        {
            grabSuccessTileGo.SetActive(false);
            grabFailTitle.SetActive(true);
        }

        if (null == result)
        {
            return;
        }

        var summonChipItem = Singleton<ItemDataManager>.GetInstance().GetItemData(result.dwSummonChipItemID);
        if (null != summonChipItem)
        {
            // The robbed player's name is wrapped in NGUI color markup.
            title.text = Localization.instance.Get("SUMMON_GRAB_SUCESS_WORD", new System.Object[] { "[FF0000]" + MonoSingleton<SummonBeastManager>.GetInstance().grabRoleName + "[-]", StringHelper.BytesToString(summonChipItem.szName) });
        }


        //碎片数量
        if (result.dwSummonChipItemID != 0)
        {
            // One chip is added to the local backpack for any nonzero chip ID, whatever
            // bGrabSuccess says.
            var baseItem = new BaseItem(result.dwSummonChipItemID, (uint)1);
            BackpackManager.GetInstance().AddBaseItem(baseItem);
        }
		
        //奖励数量
        int giftNum = result.iAwardNum;
        
        goods = BaseGoodsUtil.Transform(result.astAwardList);
        // With no awards, bOpenBox is set right away so Back works without a box being opened.
        if (goods == null || goods.Count <= 0)
        {
            bOpenBox = true;
            return;
        }

        // Every box gets goods[0] along with its own index, so whichever box is clicked shows the
        // first award.
        for(int i = 0; i < giftList.Length; ++i)
        {
            giftList[i].Refresh(goods[0], OnHandleFirstItemClick, i);
        }

		awardGoods = goods[0];
    }

    /// <summary>
    /// The clicked box keeps goods[0], and the other boxes are filled in order from goods[1].
    /// Example: with 3 boxes and box 1 clicked, box 0 gets goods[1] and box 2 gets goods[2].
    /// </summary>
    void OnHandleFirstItemClick(int itemIndex)
    {
        bOpenBox = true;
        int listCount = 1;
        for (int i = 0; i < giftList.Length; ++i)
        {
            if (itemIndex != i)
            {
                // If goods run out or an entry is null it returns early, and then awardGoods is
                // not added to the backpack.
                if(goods == null || goods.Count <= listCount)
                {
                    bOpenBox = true;
                    return;
                }

                if(goods[listCount] == null)
                {
                    bOpenBox = true;
                    return;
                }

                giftList[i].CloseBoxAndShow(goods[listCount]);
                ++listCount;
            }
        }
        if (awardGoods != null)
        {
			MonoSingleton<BackpackManager>.GetInstance().AddGoods(awardGoods);
        }
    }

    void OnHandleBack(GameObject go)
    {

        // Back only works after a box has been opened; otherwise a tip asks the player to open
        // one.
        if (bOpenBox)
        {
            if (MonoSingleton<SummonBeastManager>.GetInstance().bMailGrab)
            {
                // The screen is locked while one panel is swapped for another, and the result
                // control is unregistered after it is unlocked.
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen();
                var mailControl = MonoSingleton<UIHallManager>.GetInstance().hallMailTabControl;
                if (mailControl != null)
                {
                    mailControl.controlEnabled = true;
                    mailControl.ChangeViewType(UIHallMailTabControl.ViewType.EVT_MAIL);
                }
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = false;
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
                MonoSingleton<UIHallManager>.GetInstance().UnRegisterSummonBeastGrabResultControl();
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen();
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.controlEnabled = true;
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.Refresh();
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = false;
                Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.RefreshGrabInfoPanel();
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
                MonoSingleton<UIHallManager>.GetInstance().UnRegisterSummonBeastGrabResultControl();
            }
            
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("OPEN_AWARD_BOX"), null);
        }
    }

    void OnHandleShareWords(GameObject go)
    {
        // The first press shows a tip and sends the social invite; later presses only show a
        // message box.
        if (bShare)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("HAS_SHARE_SUMMONBEAST"));
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HAS_SHARE_SUMMONBEAST"), null);
            Singleton<FriendManager>.GetInstance().InviteSocialFriend(Localization.instance.Get("SUMMONBEAST_SHARE_WORD"));

            bShare = true;
        }
    }
    
    #region ExtraUIBindButton
    public GameObject GetNewbieGuideRewardGameObject(int index)
    {
        // Returns null when the index is outside giftList or the item has no modal.
        if(giftList != null && giftList.Length > index && index >= 0)
        {
            UISummonBeastGrabGiftItem giftItem_ = giftList[index];
            if (null != giftItem_ &&  null != giftItem_.modal)
            {
                return giftItem_.modal.gameObject;
            }
        }

        return null;
    }

    public GameObject GetNewbieGuideReturnGameObject()
    {
        if (null != backBtn)
        {
            return backBtn.gameObject;
        }

        return null;
    }
    #endregion
}
