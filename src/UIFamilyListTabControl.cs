/*
 * Family list window with two tabs: families already created and families still being prepared.
 * OnPreInitialize finds both list components, hooks up the tab, close and column buttons,
 * subscribes to FamilyManager's list-change event and selects the created tab. A tab change hides
 * both panels, requests that list from the server the first time the tab is shown, and redraws
 * from FamilyManager's cached data. The change event redraws again when new data arrives. Column
 * buttons re-sort the created list and redraw it.
 */
using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

public class UIFamilyListTabControl : UIBaseTabBarControl
{
    public UITabBar tabBar;                                 // 列表类型选项

    public UIEventListener closeButton;                  // 关闭按钮

    public GameObject mFamilyListControl;         // 家族列表界面

    public GameObject mPrepareListControl;        // 筹备中家族列表界面

    public UIEventListener nameBtn;
    public UIEventListener levelBtn;
    public UIEventListener fightPointBtn;
    public UIEventListener ownerBtn;
    public UIEventListener memberBtn;
    public UIEventListener applyStatusBtn;

    private UICreatedFamilyList InfoList;
    private UICreatingFamilyList PrepareInfoList;
    private FamilyManager familyManager;
    protected override void OnPreInitialize()
    {
        if (null != mFamilyListControl)
        {
            // Each list component is looked up under a child named ListContainer and initialised
            // before the first tab selection, so a redraw started by that selection finds it
            // ready.
            UITools.InitComponent<UICreatedFamilyList>(ref InfoList, mFamilyListControl.transform, "ListContainer");
            if (null != InfoList)
            {
                InfoList.Init();
            }
        }

        if (null != mPrepareListControl)
        {
            UITools.InitComponent<UICreatingFamilyList>(ref PrepareInfoList, mPrepareListControl.transform, "ListContainer");
            if (null != PrepareInfoList)
            {
                PrepareInfoList.Init();
            }
        }

        // UI控件初始化
        if (null != tabBar)
            tabBar.StateChangeEvent += TabBarChangeHandler;
        if (null != closeButton)
            closeButton.onClick = CloseClickHandler;

        // 事件监听初始化
        familyManager = Singleton<FamilyManager>.GetInstance();
        // The manager is a shared singleton, so this handler is removed in OnDispose; otherwise
        // list updates would keep calling into a disposed control.
        familyManager.FamilyListChangeEvent += HandleFamilyListChangeEvent;

        // Runs after the tab bar handler is attached, so the initial selection can reach
        // TabBarChangeHandler.
        Change(FamilyListType.LIST_TYPE_CREATED);

        if (null != nameBtn)
        {
            nameBtn.onClick = onNameClick;
        }
        if (null != levelBtn)
        {
            levelBtn.onClick = onLevelClick;
        }
        if (null != fightPointBtn)
        {
            fightPointBtn.onClick = onFightPointClick;
        }
        if (null != ownerBtn)
        {
            ownerBtn.onClick = onOwnerClick;
        }
        if (null != memberBtn)
        {
            memberBtn.onClick = onMemberCountClick;
        }
        if (null != applyStatusBtn)
        {
            applyStatusBtn.onClick = onApplyStateClick;
        }
    }

    protected override void OnDispose()
    {
        if (null != familyManager)
        {
            familyManager.FamilyListChangeEvent -= HandleFamilyListChangeEvent;
        }

        if (null != InfoList)
        {
            InfoList.OnDispose();
        }

        if (null != PrepareInfoList)
        {
            PrepareInfoList.OnDispose();
        }
    }

    /// <summary>
    /// Only writes the tab index, using the enum value as the index; panel switching and loading
    /// happen in TabBarChangeHandler when the tab bar reports the change.
    /// </summary>
    public void Change(FamilyListType viewType)
    {
        tabBar.currentIndex = (int)viewType;
    }

    /// <summary>
    /// An index matching neither list type leaves the panels unchanged.
    /// </summary>
    private void TabBarChangeHandler()
    {
        switch (tabBar.currentIndex)
        {
            case (int)(FamilyListType.LIST_TYPE_CREATED):
                ChangeFamilyListType(FamilyListType.LIST_TYPE_CREATED);
                break;

            case (int)(FamilyListType.LIST_TYPE_CREATING):
                ChangeFamilyListType(FamilyListType.LIST_TYPE_CREATING);
                break;
        }
    }

    /// <summary>
    /// Both panels are hidden first so only the selected one is active afterwards.
    /// </summary>
    private void ChangeFamilyListType(FamilyListType viewType)
    {
        // 先隐藏控制器
        if (null != mFamilyListControl)
        {
            mFamilyListControl.SetActive(false);
        }

        if (null != mPrepareListControl)
        {
            mPrepareListControl.SetActive(false);
        }

        switch (viewType)
        {
            case FamilyListType.LIST_TYPE_CREATED:
                // The server request is made only on the first visit to this tab during the
                // control's lifetime. Later visits show the cached list, and fresher data comes
                // through HandleFamilyListChangeEvent.
                if(bNeedReqFamilyList)
                {
                    Singleton<FamilyManager>.GetInstance().RequestCreatedFamilyList();
                    bNeedReqFamilyList = false;
                }
                if (null != mFamilyListControl)
                {
                    mFamilyListControl.SetActive(true);
                }
                break;

            case FamilyListType.LIST_TYPE_CREATING:
                {
                    if(bNeedReqCreatingFamilyList)
                    {
                        Singleton<FamilyManager>.GetInstance().RequestCreatingFamilyList();
                        bNeedReqCreatingFamilyList = false;
                    }
                    if (null != mPrepareListControl)
                    {
                        mPrepareListControl.SetActive(true);
                    }
                }
                break;
        }

        // Draws from cached data at once without waiting for the request above, so the list can be
        // empty or stale until the change event fires.
        RefreshCurrentView(viewType);
    }

    /// <summary>
    /// Redraws one list whether or not its tab is visible. The created list is re-sorted by level
    /// and fight point here, which replaces any column sort chosen earlier.
    /// </summary>
    private void RefreshCurrentView(FamilyListType viewType)
    {
        switch (viewType)
        {
            case FamilyListType.LIST_TYPE_CREATED:
                {
                    sortLevelFight();
                }
                break;

            case FamilyListType.LIST_TYPE_CREATING:
                {
                    if (null != PrepareInfoList)
                    {
                        PrepareInfoList.RefreshContent(Singleton<FamilyManager>.GetInstance().GetFamilyCreatingList());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The int is cast straight to FamilyListType, so the manager must use the same numbering. A
    /// value of (int)LIST_TYPE_CREATING redraws only the preparing list.
    /// </summary>
    private void HandleFamilyListChangeEvent(int value)
    {
        RefreshCurrentView((FamilyListType)value);
    }

    /// <summary>
    /// 处理手机返回键
    /// </summary>
    public override void OnBack()
    {
        Debug.Log("familylist onback");
        // 基本完全等同于点击了关闭按钮
        CloseClickHandler(null);
        // Increments Boot's window-close counter, which the close button path does not do.
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    // 处理关闭按钮被点击的事件
    private void CloseClickHandler(GameObject go)
    {
        // The result depends on the top state of Boot's root state machine. In the hall it
        // disables this control and switches the hall to its family view. On the family map it
        // closes the family area container. In any other state nothing happens.
        if(MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            this.controlEnabled = false;
            MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.FAMILY_AREA_CONTAINER);          
        }
    }

    private void RefreshMemberList(ListView<CreatedFamilyInfo> createdList)
    {
        if (null != InfoList)
        {
            InfoList.RefreshContent(createdList);
        }
    }

    /// <summary>
    /// Sorts by descending level, with ties broken by descending fight point. For example, levels 5
    /// and 3 put the level-5 family first, and two level-5 families with 900 and 1200 order as 1200
    /// then 900.
    /// </summary>
    private static Comparison<CreatedFamilyInfo> levelFightComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        int levelOrder = p2.familyLevel.CompareTo(p1.familyLevel);
        if (levelOrder == 0)
            return p2.fightPoint.CompareTo(p1.fightPoint);
        else
            return levelOrder;
    };

    /// <summary>
    /// Default order for the created tab. A null or empty list skips the redraw and leaves the
    /// previous rows on screen.
    /// </summary>
    private void sortLevelFight()
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(levelFightComparison);
            RefreshMemberList(createdList);
        }
    }

    /// <summary>
    /// Ascending family name, using the culture-sensitive string.CompareTo.
    /// </summary>
    private static Comparison<CreatedFamilyInfo> nameComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p1.familyName.CompareTo(p2.familyName);
    };

    /// <summary>
    /// Each column handler follows the same steps: fetch the created list, sort the returned list
    /// object with its comparison, then redraw. Clicking the same column again gives the same
    /// order, not a reversed one.
    /// </summary>
    private void onNameClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(nameComparison);
            RefreshMemberList(createdList);
        }
    }

    /// <summary>
    /// Descending level alone, without the fight-point tie-break of the default order.
    /// </summary>
    private static Comparison<CreatedFamilyInfo> levelComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p2.familyLevel.CompareTo(p1.familyLevel);
    };

    private void onLevelClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(levelComparison);
            RefreshMemberList(createdList);
        }
    }

    private static Comparison<CreatedFamilyInfo> fightPointComparison = delegate (CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p2.fightPoint.CompareTo(p1.fightPoint);
    };

    private void onFightPointClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(fightPointComparison);
            RefreshMemberList(createdList);
        }
    }

    /// <summary>
    /// Ascending owner role name, culture-sensitive like the name sort.
    /// </summary>
    private static Comparison<CreatedFamilyInfo> ownerComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p1.ownerRoleName.CompareTo(p2.ownerRoleName);
    };

    private void onOwnerClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(ownerComparison);
            RefreshMemberList(createdList);
        }
    }

    /// <summary>
    /// Descending current member count, so the fullest families come first.
    /// </summary>
    private static Comparison<CreatedFamilyInfo> memberCountComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p2.familyCurMemberNum.CompareTo(p1.familyCurMemberNum);
    };

    private void onMemberCountClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(memberCountComparison);
            RefreshMemberList(createdList);
        }
    }

    private static Comparison<CreatedFamilyInfo> applyStateComparison = delegate(CreatedFamilyInfo p1, CreatedFamilyInfo p2)
    {
        return p1.applyState.CompareTo(p2.applyState);
    };

    private void onApplyStateClick(GameObject obj)
    {
        ListView<CreatedFamilyInfo> createdList = Singleton<FamilyManager>.GetInstance().GetFamilyCreatedList();
        if (null != createdList && createdList.Count > 0)
        {
            createdList.Sort(applyStateComparison);
            RefreshMemberList(createdList);
        }
    }

    /// <summary>
    /// Flags for the one-time server request per tab. They start true, are cleared after the first
    /// request, and are never set back.
    /// </summary>
    bool bNeedReqFamilyList = true;
    bool bNeedReqCreatingFamilyList = true;
}
