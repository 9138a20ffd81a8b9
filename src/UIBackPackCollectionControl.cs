/*
 * Runs the backpack screen: tabs, sorting, selection and back navigation. Each tab passes a filter
 * value to Filter, which clears the selection, loads the matching list from BackpackManager and
 * records the tab. The sort button replaces the bag contents with the manager's sorted list for
 * that tab, and this also happens on open when a treasure chest is held. Selecting a cell moves
 * the highlight and fills a goods detail panel owned by the hall or family manager, whichever owns
 * the current top state.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIBackPackCollectionControl : UIBaseCollection
{
    //sort按钮
    public UIEventListener sortOut;

    /// <summary>
    /// Kept so SetChestTip can update the tips on these two tabs.
    /// </summary>
    private UITabBarItem AllBar;
    private UITabBarItem ConsumablesBar;
    /// <summary>
    /// Tab value of the list last loaded by Filter; sortOutHandle passes it to SortOut so the sort
    /// applies to the tab being shown.
    /// </summary>
    private int currentTabIndex = 0;
    
    private UIBackPackTabControl backPackTabControl;
    /// <summary>
    /// Direction flags for Sort: true puts higher quality first, and within one quality the higher
    /// id first. Both reset to true each time the control reopens.
    /// </summary>
    private bool mIsQualitySort = true;
    private bool mIsLevelSort = true;

    /// <summary>
    /// In any other top state the tab control stays null, and every use of it below checks for
    /// null.
    /// </summary>
    void SetBackPack()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            backPackTabControl = Singleton<UIHallManagerRegister>.GetInstance().backPackTabControl;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            backPackTabControl = Singleton<UIFamilyManagerRegister>.GetInstance().backPackTabControl;
        }

    }
    /// <summary>
    /// In the hall it tries to return to the dungeon details, falling back to the last view when
    /// none is found; on the family map it closes the backpack view.
    /// </summary>
    public override void BackClickHandler(GameObject go)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {			 
            bool find = MonoSingleton<UIHallManager>.GetInstance().BackToDungeonDetail();
            if (!find)
            {
                MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
            }
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.BACKPACK);
        }

    }

    /// <summary>
    /// 当前选中的icon,selected属性是个虚属性，虽然这里可直接操作selectedIcon.selected而不通过item，
    /// 但为了名字好看点也用了selected
    /// </summary>
    public UIBackPackCollectionBagItem selectedItem { get; private set; }

    #region models and events

    /// <summary>
    /// The tab control is resolved before SortWhenHasChest, which may sort and rebuild the bag.
    /// </summary>
    protected override void OnInitialize()
    {
        base.OnInitialize();

        if (mUICommonTabBar != null && mUICommonTabBar.tabBar != null)
        {
            mUICommonTabBar.tabBar.StateChangeEvent += TabBarHandle; //tabBar及其相似形式按各自需求订阅StateChangeEvent
        }
        sortOut.onClick = this.sortOutHandle;
        SetBackPack();

        SortWhenHasChest();
    }

    /// <summary>
    /// Both owned and unowned lists are cleared before the sorted list is added, so the new data
    /// does not stack on the old; then the bag is rebuilt.
    /// </summary>
    void sortOutHandle(GameObject go)
    {
        var list = MonoSingleton<BackpackManager>.GetInstance().SortOut(currentTabIndex);
        if(ownData!=null)
            ownData.Clear();
        if(unownData!=null)
            unownData.Clear();

        base.AddBaseGoodsData(list);
        RefreshBag(true);
    }
    
    /// <summary>
    /// The second argument is the value Filter later receives: 0 all, 2 consumables, 3 equipment, 1
    /// the piece list.
    /// </summary>
    protected override void InitTabBar()
    {
        AllBar = AddItem(Localization.instance.Get("All"), 0);
        ConsumablesBar = AddItem(Localization.instance.Get("Consumables"), 2);
        AddItem(Localization.instance.Get("Equipment"), 3);
        AddItem(Localization.instance.Get("Material"), 1);
        SetChestTip();
    }

    private void SetChestTip()
    {
        // Fixed to false, so both tabs always get RefreshTips(false).
        bool isShow = false;
        if (AllBar != null)
        {
            AllBar.RefreshTips(isShow);
        }
        if (ConsumablesBar != null)
        {
            ConsumablesBar.RefreshTips(isShow);
        }
    }

    private void SortWhenHasChest()
    {
        // When any treasure chest is held, the bag opens already sorted, on the tab Filter last
        // set or on tab 0.
        var HasChest = MonoSingleton<BackpackManager>.GetInstance().HasItemType(PkgData.ItemType.TREASURE_CHEST);

        if (HasChest)
        {
            sortOutHandle(null);
        }
    }


    /// <summary>
    /// 刷新
    /// </summary>
    public void RefreshUseChest()
    {
        RefreshBag(true);
        SetChestTip();
    }

    /// <summary>
    /// Resets the sort directions before the base repeat setup, so a reopened backpack starts in
    /// the default order.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        isBackPackChild = false;
        mIsQualitySort = true;
        mIsLevelSort = true;
        base.OnIntializeRepeat();
    }

    /// <summary>
    /// The manager is chosen by the top state when enabled; OnControlDisable chooses by the top
    /// state when disabled, so the two calls match only if the state is of the same kind both
    /// times.
    /// </summary>
    protected override void OnControlEnable()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            UIHallManager.GetInstance().closeFusionCommonEvent += this.Refresh;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            UIFamilyManager.GetInstance().closeFusionCommonEvent += this.Refresh;
        }

    }

    protected override void OnControlDisable()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            UIHallManager.GetInstance().closeFusionCommonEvent -= this.Refresh;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            UIFamilyManager.GetInstance().closeFusionCommonEvent -= this.Refresh;
        }
    }
    
    /// <summary>
    /// Clears the selection first so no highlight survives a tab switch. Values 0 to 3 load a list
    /// and record the tab; any other value loads nothing and leaves currentTabIndex unchanged.
    /// </summary>
    protected override void Filter(uint filterValue)
    {
        //奖励code需求，切换时，取消当前选中道具icom
        if (null != selectedItem)
        {
            selectedItem.selected = false;
            selectedItem = null;
        }

        switch (filterValue)
        {
            case 0://全部
                ListView<BaseGoods> AllList = MonoSingleton<BackpackManager>.GetInstance().allList;
                base.AddBaseGoodsData(AllList);
                currentTabIndex = 0;
                break;
            case 1://碎片
                ListView<BaseGoods> PieceList = MonoSingleton<BackpackManager>.GetInstance().allPieceList;
                base.AddBaseGoodsData(PieceList);
                currentTabIndex = 1;
                break;
            case 2://消耗品
                ListView<BaseGoods> consumList = MonoSingleton<BackpackManager>.GetInstance().consumList;
                base.AddBaseGoodsData(consumList);
                currentTabIndex = 2;
                break;
            case 3://装备
                ListView<BaseGoods> equipmentList = MonoSingleton<BackpackManager>.GetInstance().equipmentList;
                base.AddBaseGoodsData(equipmentList);
                currentTabIndex = 3;
                break;
            default:
                break;
        }
    }

    //能否显示参考 ItemDataManager.GetInstance().CheckPositionLimit 
    private bool CheckPositionLimitEnable(int limit, int position)
    {
        // Tests bit position-1 of limit, so positions count from 1. Example: limit 5 (binary 101)
        // and position 3 give mask 4, 5 & 4 = 4, shifted right 2 gives 1, so the result is true;
        // position 2 gives 5 & 2 = 0, false.
        int shiftValue = limit;
        int mask = 1 << (position - 1);

        int value = shiftValue & mask;
        value >>= (position - 1);
        value &= 1;

        if (value == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs the same navigation as the back button, then counts one more closed window on Boot.
    /// </summary>
    public override void OnBack()
    {
        Debug.Log(GetType().Name + " OnBack");
        this.BackClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    #endregion

    /// <summary>
    /// Insertion sort in place: each element moves left past every earlier one for which
    /// CheckQualitySort(earlier, element) is true. Example with the quality flag on: qualities [1,
    /// 3] become [3, 1]. Items with equal quality and equal id never pass each other, so their
    /// order is kept.
    /// </summary>
    private void Sort(ListView<BaseGoods> list)
    {
        Debug.Log("SOrt"); 
        for(int i = 1; i < list.Count; i++)
        {
            BaseGoods baseGood = list[i];
            int j = i;
            while(j > 0 && CheckQualitySort(list[j - 1], baseGood))
            {
                list[j] = list[j - 1];
                j--;
            }
            list[j] = baseGood;
        }
    }

    /// <summary>
    /// True when b belongs before a: with mIsQualitySort on, when b has the higher quality, and
    /// with it off, the lower. Equal quality falls through to CheckLevelSort.
    /// </summary>
    private bool CheckQualitySort(BaseGoods a, BaseGoods b)
    {
        if(mIsQualitySort)
        {
            if(a.GetQuality() < b.GetQuality())
            {
                return true;
            }
            else if(a.GetQuality() == b.GetQuality())
            {
                return CheckLevelSort(a, b);
            }
            else
            {
                return false;
            }

        }
        else
        {
            if (a.GetQuality() > b.GetQuality())
            {
                return true;
            }
            else if (a.GetQuality() == b.GetQuality())
            {
                return CheckLevelSort(a, b);
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The same rule on id: true when b's id is higher with mIsLevelSort on, or lower with it off;
    /// equal ids give false.
    /// </summary>
    private bool CheckLevelSort(BaseGoods a, BaseGoods b)
    {
        if (mIsLevelSort)
        {
            if(a.id < b.id)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (a.id > b.id)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// On a tab change it hides the goods detail panel, repositions the bag and resets its scroll
    /// view position.
    /// </summary>
    private void TabBarHandle()
    {
        if(backPackTabControl!=null)
            backPackTabControl.mGoodsInfo.gameObject.SetActive(false);
        collectionBag.Reposition();
        if (collectionBag.GetComponent<UIScrollView>() != null)
        {
            collectionBag.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Flips the quality direction, then re-sorts and calls RefreshBag(false).
    /// </summary>
    private void QualitySortClickHandler(GameObject go)
    {
        mIsQualitySort = !mIsQualitySort;
        Sort();
        RefreshBag(false);
    }

    private void LevelSortClickHandler(GameObject go)
    {
        mIsLevelSort = !mIsLevelSort;
        Sort();
        RefreshBag(false);
    }

    /// <summary>
    /// Moves the highlight from the previous cell to the chosen one, then shows its goods in the
    /// detail panel when a tab control exists. A selected object without the item component changes
    /// nothing.
    /// </summary>
    protected override void BagSelectedHandler()
    {
        //显示特定页面
        UIBackPackCollectionBagItem selectedUIItem = GetSelectedItem().GetComponent<UIBackPackCollectionBagItem>();
        if (null != selectedUIItem)
        {
            BaseGoods info = GetSelectedItem().GetComponent<UIBackPackCollectionBagItem>().data;
			if(null != selectedItem)
			{
				selectedItem.selected = false;
			}
            selectedItem = selectedUIItem;
			selectedUIItem.selected = true;
            if (backPackTabControl != null)
            {
                backPackTabControl.SetData(info);
                backPackTabControl.mGoodsInfo.gameObject.SetActive(true);
                backPackTabControl.mGoodsInfo.Refresh(info);
            }
        }
    }
}
