/*
 * Builds a pooled list of three grab-target slots and fills them from the player list that
 * SummonBeastManager hands to a callback. Refresh and the refresh button both request that list;
 * the callback hides every slot, then shows one slot per usable entry according to its rob type.
 * The grab-count label follows the manager's counters, both on Refresh and through a change event
 * that is subscribed at initialization and removed on dispose. Refresh hides the hall's top menu,
 * and the close handler shows it again while switching back to the info and strengthen controls.
 */
using UnityEngine;
using Assets.Scripts.Common;


//抢碎片列表面板
public class UISummonBeastGrabPanel : UIBaseControl 
{
    //当前每次显示个数
    private const int itemNum = 3;
    //NPC索引
    private const int NPCIndex = 10000;

    //抢碎片物体列表
    public UIGridExtended gridList;
    //刷新抢碎片按钮
    public UIEventListener refreshBtn;
    //关闭按钮
    public UIEventListener closeBtn;

    //预设体资源名字
    public string prefabPath = "UIPrefabs/SummonBeast/SummonGrabItem";
    //抢碎片项列表
    private UISummonGrabItem[] itemList = new UISummonGrabItem[itemNum];
    //物体池索引
    private int prefabId = 0;

    //新手指引是否进行抢碎片指引,如果进行，那么第一个需要碎片数为最大。
    [System.NonSerialized]
    [HideInInspector]
    public bool isNewbieGuide = false;

    //抢夺剩余次数文本
    public UILabel grabOtherLable;

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // A returned id of 0 means the prefab could not be registered; then no slot is created and
        // every entry of itemList stays null.
        prefabId = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(prefabPath, 1);
        if (0 != prefabId)
        {
            for (int i = 0; i < itemNum; ++i)
            {
                // Each instance is parented under the grid; if it has no UISummonGrabItem
                // component, a null is stored and that slot is never toggled here.
                UISummonGrabItem grabItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance
                    (prefabId, gridList.transform, true, true, true, true).GetComponent<UISummonGrabItem>();
                itemList[i] = grabItem;
                if (grabItem != null)
                {
                    // Slots start hidden and only become visible when the callback fills them.
                    grabItem.gameObject.SetActive(false);
                }
            }
            // Lays the new children out once, after all three have been added.
            gridList.Reposition();
        }
        //注册抢夺次数改变时间
        MonoSingleton<SummonBeastManager>.GetInstance().curGrabChangeEvent += OnGrabChangeHandle;
    }

    /// <summary>
    /// Uses assignment rather than +=, so enabling the control repeatedly still leaves one handler
    /// per button.
    /// </summary>
    protected override void OnControlEnable()
    {
        //刷新按钮添加事件
        refreshBtn.onClick = RefereshHandle;
        //关闭按钮事件
        closeBtn.onClick = Closehandle;
    }

    protected override void OnControlDisable()
    {

    }

    /// <summary>
    /// Passes the current isNewbieGuide flag and true to the request, while the refresh button
    /// passes false for both. The label shows current over total, for example "2/5" for 2 of 5
    /// grabs. Hiding the top menu here is undone in Closehandle.
    /// </summary>
    public void Refresh()
    {
        //刷新数据
        SummonBeastManager.GetInstance().GetGrabPalyerList(new SummonBeastManager.CSGetPlayerListDelegate(GetPlayerListDelegateCallback), isNewbieGuide, true);
        //刷新抢夺次数
        grabOtherLable.text = SummonBeastManager.GetInstance().curGrabTimes + "/" + SummonBeastManager.GetInstance().totalGrabTimes;

        //屏蔽顶部菜单列表
        UIHallManager.GetInstance().topControl.controlEnabled = false;
    }

    //抢碎片刷新
    private void GetPlayerListDelegateCallback(PkgCS.RobSummonBeastChipPlayerList palyerList, sbyte newBie)
    {
        // Clears the guide flag as soon as any list arrives, so a later Refresh asks for the
        // ordinary list.
        isNewbieGuide = false;
        if (itemList.Length == itemNum)
        {
            //序列值
            uint itemIndex = 0;
            // All slots are hidden first, so slots filled from the previous list do not linger
            // when the new list lacks their rob types.
            for (uint i = 0; i < itemList.Length; i++)
            {
                if (itemList[i] != null)
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }
            foreach (PkgCS.RoleInfo4SummonChipRob chipRobInfo in palyerList.astRoleInfoList)
            {
                // Empty entries and entries with role id 0 are skipped.
                if (chipRobInfo == null || chipRobInfo.ullRoleID == 0)
                {
                    continue;
                }
                // Places the entry by its rob type; two entries of the same type share one slot,
                // so the later one overwrites the earlier.
                AdjustPosibility(chipRobInfo);
            }

            // Slots left without data stay hidden, since all slots are hidden before filling.
            for (uint i = 0; i < itemList.Length; i++)
            {
                if (itemList[i] == null)
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }
            // Repositions the grid once the set of visible slots is final.
            gridList.Reposition();
        }
    }

    /// <summary>
    /// 刷新抢夺碎片列表项
    /// </summary>
    private uint AdjustPosibility(int otherLevel, uint itemIndex, PkgCS.RoleInfo4SummonChipRob chipRobInfo, bool bNpc = false)
    {
        int myLevel = (int)MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level;
        if (myLevel >= (otherLevel - 3))
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("HighPossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        else if (myLevel < (otherLevel - 3) || myLevel >= (otherLevel - 7))
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("MiddlePossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        else if (myLevel < (otherLevel - 7))
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("SmallPossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        return itemIndex;
    }

    private uint AdjustPosibility(uint itemIndex, PkgCS.RoleInfo4SummonChipRob chipRobInfo, bool bNpc = false)
    {
        int myLevel = (int)MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level;
        if (chipRobInfo.chRobType == 3)
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("HighPossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        else if(chipRobInfo.chRobType == 2)
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("MiddlePossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        else if (chipRobInfo.chRobType == 1)
        {
            itemList[itemIndex].Refresh(chipRobInfo, Localization.instance.Get("SmallPossibility"), bNpc);
            itemList[itemIndex].gameObject.SetActive(true);
            itemIndex++;
        }
        return itemIndex;
    }

    /// <summary>
    /// Maps the rob type to a fixed slot and a localized chance label: type 3 goes to slot 0 with
    /// HighPossibility, type 2 to slot 1 with MiddlePossibility, and type 1 to slot 2 with
    /// SmallPossibility. Any other type shows nothing. Each branch first checks that the array is
    /// long enough to hold its slot, and entries are always refreshed with the NPC flag false.
    /// </summary>
    private void AdjustPosibility(PkgCS.RoleInfo4SummonChipRob chipRobInfo)
    {
        int myLevel = (int)MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level;
        if (chipRobInfo.chRobType == 3)
        {
            if (itemList == null || itemList.Length < 1)
            {
                return;
            }
            itemList[0].Refresh(chipRobInfo, Localization.instance.Get("HighPossibility"), false);
            itemList[0].gameObject.SetActive(true);
        }
        else if (chipRobInfo.chRobType == 2)
        {
            if (itemList == null || itemList.Length < 2)
            {
                return;
            }
            itemList[1].Refresh(chipRobInfo, Localization.instance.Get("MiddlePossibility"), false);
            itemList[1].gameObject.SetActive(true);
        }
        else if (chipRobInfo.chRobType == 1)
        {
            if (itemList == null || itemList.Length < 3)
            {
                return;
            }
            itemList[2].Refresh(chipRobInfo, Localization.instance.Get("SmallPossibility"), false);
            itemList[2].gameObject.SetActive(true);
        }
    }

    //刷新按钮事件
    private void RefereshHandle(GameObject go)
    {
        //刷新数据
        SummonBeastManager.GetInstance().GetGrabPalyerList(new SummonBeastManager.CSGetPlayerListDelegate(GetPlayerListDelegateCallback), false, false);
    }

    //关闭按钮事件
    private void Closehandle(GameObject go)
    {
        // The transparent lock covers the switch between controls and is released right after the
        // grab panel is off and the info and strengthen controls are back on.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.controlEnabled = false;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.controlEnabled = true;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = true;

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        //恢复顶部菜单栏可见
        MonoSingleton<UIHallManager>.GetInstance().topControl.controlEnabled = true;
    }

    protected override void OnDispose()
    {
        // Removes the handler added in OnInitialize, so the manager no longer updates this panel's
        // label.
        MonoSingleton<SummonBeastManager>.GetInstance().curGrabChangeEvent -= OnGrabChangeHandle;
    }

    private void Destory()
    {
        MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(gridList.gameObject);
        MonoSingleton<SummonBeastManager>.GetInstance().curGrabChangeEvent -= OnGrabChangeHandle;
    }

    /// <summary>
    /// 新手指引抢碎片
    /// </summary>
    public UISummonGrabItem GetNewbieGuideRobPlayer(int index)
    {
        // Returns null for an index outside 0 to 2, an empty slot, or a slot without a grab
        // button; for example, index 3 gives null because the array holds three slots.
        if (null != itemList && itemList.Length > index && index >= 0)
        {
            UISummonGrabItem grabItem = itemList[index];
            if (null != grabItem && null != grabItem.grabBtn)
            {
                return grabItem;
            }
        }
        return null;
    }

    /// <summary>
    /// 新手指引点击返回按钮
    /// </summary>
    public GameObject GetNewbieGuideReturnGameObject()
    {
        // Gives the guide the close button's object, or null if no button is assigned.
        if (null != closeBtn)
        {
            return closeBtn.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 抢夺次数改变事件
    /// </summary>
    private void OnGrabChangeHandle()
    {
        // Uses the same current/total format as Refresh and is skipped when the label is not
        // assigned.
        if (grabOtherLable != null)
        {
            grabOtherLable.text = SummonBeastManager.GetInstance().curGrabTimes + "/" + SummonBeastManager.GetInstance().totalGrabTimes;
        }
    }
}
