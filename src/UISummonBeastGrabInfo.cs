/*
 * Shows the rob screen for one summon beast: how many robs the player has left, how many times
 * they can still be robbed, and the fragment slots for the next upgrade. Awake builds a fixed set
 * of pooled slot items and subscribes to the manager's grab-change event, and OnDestroy undoes
 * both. Refresh asks the server for the counts at most once per interval and otherwise reads the
 * copies kept in SummonBeastManager. The reply handler writes those copies and fills both labels,
 * which stay hidden until counts are known.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastGrabInfo : MonoBehaviour {

    /// <summary>
    /// Number of fragment slots; it sizes mSelectedDataList and the slot-building loop in Awake.
    /// </summary>
    private const uint MAX_ITEM_NUM = 5;
    public UILabel grabOtherLable;
    public UILabel grabByOtherLable;

    public UIEventListener questionBtn;

    public UIGridExtended gridList;
    public string prefabPath = "UIPrefabs/SummonBeast/SunmmonBeastStrengthGrabItem";
    private int prefabId;

    private System.Collections.Generic.List<UISunmmonBeastGrabTabItem> itemList = new System.Collections.Generic.List<UISunmmonBeastGrabTabItem>();

    private BaseItem[] mSelectedDataList = new BaseItem[MAX_ITEM_NUM];

    /// <summary>
    /// Time.time of the last count request; 0 means no request has been sent yet.
    /// </summary>
    private float lastWorldMapPortaitMsgTime = 0f;
    /// <summary>
    /// Seconds that must pass before Refresh asks the server again.
    /// </summary>
    float intervalTime = 180f;

    void Awake()
    {
        questionBtn.onClick = OnRuleHandle;

        itemList.Clear();

        prefabId = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(prefabPath);
        for (int i = 0; i < MAX_ITEM_NUM; i++)
        {
            GameObject obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(prefabId, gridList.transform);
            UISunmmonBeastGrabTabItem item = obj.GetComponent<UISunmmonBeastGrabTabItem>();
            // An instance without the slot component is not added to itemList.
            if (item != null)
            {
                itemList.Add(item);
            }
        }
        gridList.Reposition();

        // The labels stay hidden until the first counts arrive from the server or the manager.
        EnableGrabTimes(false);
        MonoSingleton<SummonBeastManager>.GetInstance().curGrabChangeEvent += OnGrabChangeHandle;
    }

    void OnGrabChangeHandle()
    {
        // Only the rob-others count is rewritten here, though both labels are made visible.
        if (grabOtherLable != null)
        {
            grabOtherLable.text = MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes.ToString();
            EnableGrabTimes(true);
        }
    }

    public void Refresh(SummonBeast summonBeast)
    {
        //除了第一次进入，其他情况定时刷新
        if (lastWorldMapPortaitMsgTime == 0f || (Time.time - lastWorldMapPortaitMsgTime) > intervalTime)
        {
            lastWorldMapPortaitMsgTime = Time.time;
            PkgCS.CSPKG req = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CS_CMD_ROB_SUMMON_BEAST_CHIP_INFO_REQ);
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref req, OnHandleGrabNumDetailInfo);
        }
        else
        {
            // The cached counts are the ones the last reply stored in SummonBeastManager.
            grabOtherLable.text = MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes.ToString();
            grabByOtherLable.text = MonoSingleton<SummonBeastManager>.GetInstance().curGrabedTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabedTimes.ToString();
            EnableGrabTimes(true);
        }

        PkgData.SummonBeastUpgrade data = null;

        uint maxLevel = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastMaxLevel(summonBeast.summonBeastId);
        bool hasSummon = MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId);
        // An owned beast that is not at max level shows the row for its next level, so a beast at
        // level 3 of 5 reads level 4's fragments. At max level it shows its own level's row, and
        // an unowned beast shows level 1 of its base data.
        if (hasSummon)
        {
            if (summonBeast.Level == maxLevel)
            {
                data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level);
            }
            else
            {
                data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level + 1);
            }
        }
        else
        {
            if (summonBeast.summonBeastData != null)
            {
                data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastData.dwID, 1);
            }
        }
       

        // Slot i takes astFragment[i] when the row has that many entries and the entry's dwID is
        // nonzero; every other slot is set to null. With three fragments, slots 3 and 4 end up
        // null.
        int size = mSelectedDataList.Length;
        for (int i = 0; i < size; i++)
        {
            if (data != null && i < data.astFragment.Length)
            {
                PkgData.SummonBeastFragmentItem fragment = data.astFragment[i];
                if (fragment != null && fragment.dwID != 0)
                {
                    uint ownedNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(fragment.dwID, BaseGoods.GoodsType.kSummonChip);
                    // At max level the slot lists the fragment with a count of 0; otherwise it
                    // carries the dwNum that the row requires.
                    if (maxLevel == summonBeast.Level && hasSummon)
                    {
                        mSelectedDataList[i] = new BaseItem(fragment.dwID, 0);
                    }
                    else
                    {
                        mSelectedDataList[i] = new BaseItem(fragment.dwID, fragment.dwNum);
                    }
                }
                else
                {
                    mSelectedDataList[i] = null;
                }
            }
            else
            {
                mSelectedDataList[i] = null;
            }
        }

        // Slots with data are shown and given their index, null slots are hidden, and the grid is
        // laid out again for the visible ones.
        for (int i = 0; i < MAX_ITEM_NUM; i++)
        {
            if (mSelectedDataList[i] != null)
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].Refresh(mSelectedDataList[i], i);
            }
            else
                itemList[i].gameObject.SetActive(false);
        }
        gridList.Reposition();
    }


    private void OnHandleGrabNumDetailInfo(CSMsgResult result, PkgCS.CSPKG msg)
    {
        // Only a successful reply with command 1418 is read; anything else is ignored without a
        // log.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 1418)
        {
            PkgCS.CSRobSummonBeastChipInfoRes response = msg.stBody.stCSRobSummonBeastChipInfoRes;
            if (response != null)
            {
                if (response.iResult == 0)
                {
                    ssLogger.Log("res.iBeRobedMaxTimes:" + response.iBeRobedMaxTimes);
                    ssLogger.Log("res.iBeRobedTimes:" + response.iBeRobedTimes);
                    ssLogger.Log("res.iDoRobMaxTimes:" + response.iDoRobMaxTimes);
                    ssLogger.Log("res.iDoRobTimes:" + response.iDoRobTimes);
                    ssLogger.Log("res.ullDefExpireTime:" + response.iDefExpireTime);


                    // These copies let later Refresh calls within the interval show counts without
                    // asking the server.
                    MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes = response.iDoRobTimes;
                    MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes = response.iDoRobMaxTimes;
                    MonoSingleton<SummonBeastManager>.GetInstance().curGrabedTimes = response.iBeRobedTimes;
                    MonoSingleton<SummonBeastManager>.GetInstance().totalGrabedTimes = response.iBeRobedMaxTimes;
                    MonoSingleton<SummonBeastManager>.GetInstance().buyGrabTimes = (uint)response.iBuyRobCount;

                    grabOtherLable.text = MonoSingleton<SummonBeastManager>.GetInstance().curGrabTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabTimes.ToString();
                    grabByOtherLable.text = MonoSingleton<SummonBeastManager>.GetInstance().curGrabedTimes.ToString() + "/" + MonoSingleton<SummonBeastManager>.GetInstance().totalGrabedTimes.ToString();
                    EnableGrabTimes(true);
                }
                else if (response.iResult == 10900)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
                }
                else if (response.iResult == 1)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NETWORK_RESPONSE_FAIL"), null);
                }
            }
        }
    }

    void OnRuleHandle(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("SUMMONBEAST_GRAB_RULE"), 14, null);
    }

    void OnDestroy()
    {
        Destory();
    }

    void Destory()
    {
        // Returns the grid object to the pool and unsubscribes, so the manager's event no longer
        // reaches this destroyed object.
        MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(gridList.gameObject);
        MonoSingleton<SummonBeastManager>.GetInstance().curGrabChangeEvent -= OnGrabChangeHandle;
    }

    // ***************** NEW BIE GUIDE *******************
    /* 
     * @brief: Get new bie guide rob button
     */
    public GameObject GetNewbieGuideRobItem(int index)
    {
        // Returns null for an index outside itemList or for a slot that has no grab button.
        if (null != itemList && itemList.Count > index && index >= 0)
        {
            UISunmmonBeastGrabTabItem item = itemList[index];
            if (null != item && null != item.grab)
            {
                return item.grab.gameObject;
            }
        }
        return null;
    }

    private void EnableGrabTimes(bool enable)
    {
        grabOtherLable.gameObject.SetActive(enable);
        grabByOtherLable.gameObject.SetActive(enable);
    }

}
