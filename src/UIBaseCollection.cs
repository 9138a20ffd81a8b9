using UnityEngine;

/// <summary>
/// A collection screen (backpack, smithy, fusion): a tab bar whose tabs each carry a filter value,
/// and a bag of goods split into owned (ownData) and not owned (unownData). Choosing a tab clears
/// both lists, lets the screen fill them (Filter), sorts them (Sort) and draws the bag; a tap on a
/// cell calls BagSelectedHandler. The tab bar (UICommonTabBar) and the bag (a UIBaseCollectionBag)
/// are found among the control's children.
/// </summary>
public abstract class UIBaseCollection : UIBaseControl
{
    protected UICommonTabBar mUICommonTabBar;
    protected UIBaseCollectionBag collectionBag;

    protected ListView<BaseGoods> ownData = new ListView<BaseGoods>();
    protected ListView<BaseGoods> unownData = new ListView<BaseGoods>();

    /// <summary>The screen is opened from the backpack (set by the screen on each show).</summary>
    protected bool isBackPackChild;

    /// <summary>The screen lists goods to melt for fusion (set by the screen on each show).</summary>
    protected bool isFusionChild;

    /// <summary>The filter value of each tab, in tab order.</summary>
    private ListView<uint> mFilterValues = new ListView<uint>();

    /// <summary>Fills ownData/unownData with the goods of that filter value.</summary>
    protected abstract void Filter(uint filterValue);

    /// <summary>A cell of the bag was tapped (GetSelectedItem is its object).</summary>
    protected abstract void BagSelectedHandler();

    /// <summary>Adds the screen's tabs (AddItem); screens without tabs add none.</summary>
    protected virtual void InitTabBar()
    {
    }

    /// <summary>Which list the bag shows; by default both, owned first.</summary>
    protected virtual UIBaseCollectionBag.DisplayType GetDisplayOwnType()
    {
        return UIBaseCollectionBag.DisplayType.NoDisplay;
    }

    /// <summary>The bag shows another page.</summary>
    protected virtual void pageChange()
    {
    }

    /// <summary>
    /// Orders both lists: higher quality first, then lower id; goods that compare equal keep their
    /// order.
    /// </summary>
    protected virtual void Sort()
    {
        SortByQuality(ownData);
        SortByQuality(unownData);
    }

    /// <summary>
    /// The tab bar's back button: hides the screen; in the hall, a screen not opened over the
    /// backpack (isBackPackChild) is a hall view of its own (the smithy's list), left for the view
    /// before.
    /// </summary>
    public virtual void BackClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (!isBackPackChild && Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
        }
    }

    protected override void OnPreInitialize()
    {
        base.OnPreInitialize();
        mUICommonTabBar = GetComponentInChildren<UICommonTabBar>(true);
        collectionBag = GetComponentInChildren<UIBaseCollectionBag>(true);

        if (mUICommonTabBar != null)
        {
            if (mUICommonTabBar.tabBar != null)
            {
                mUICommonTabBar.tabBar.StateChangeEvent += TabBarChangeHandler;
            }
            if (mUICommonTabBar.backButton != null)
            {
                UIEventListener.Get(mUICommonTabBar.backButton).onClick = BackClickHandler;
            }
        }
        if (collectionBag != null)
        {
            collectionBag.SelectedEvent += BagSelectedHandler;
            collectionBag.PageChangeEvent += pageChange;
        }
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        InitTabBar();
        if (mUICommonTabBar != null)
        {
            mUICommonTabBar.Reposition();
        }
    }

    /// <summary>
    /// Each show fills the bag again: the tab chosen before (the first on the first show), or, with
    /// no tabs, the goods of every filter.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        base.OnIntializeRepeat();
        if (mUICommonTabBar != null && mUICommonTabBar.tabBar != null && mUICommonTabBar.tabBar.list.Count > 0)
        {
            mUICommonTabBar.tabBar.currentIndex = Mathf.Max(0, mUICommonTabBar.tabBar.currentIndex);
        }
        else
        {
            TabBarChangeHandler();
        }
    }

    /// <summary>Adds a tab showing the goods of that filter value.</summary>
    protected UITabBarItem AddItem(string text, uint filterValue)
    {
        return AddItem(text, string.Empty, filterValue, null);
    }

    /// <summary>Adds a tab whose text is in two parts.</summary>
    protected UITabBarItem AddItem(string preText, string postText, uint filterValue)
    {
        return AddItem(preText, postText, filterValue, null);
    }

    /// <summary>Adds a tab whose text is in two parts, with an icon (a sprite name).</summary>
    protected UITabBarItem AddItem(string preText, string postText, uint filterValue, string iconName)
    {
        if (mUICommonTabBar == null)
        {
            return null;
        }
        UITabBarItem item = mUICommonTabBar.AddItem(preText, postText, iconName);
        if (item != null)
        {
            mFilterValues.Add(filterValue);
        }
        return item;
    }

    /// <summary>The filter value of the current tab; every bit set when there is no tab.</summary>
    protected uint GetCurrentFilterValue()
    {
        if (mUICommonTabBar != null && mUICommonTabBar.tabBar != null)
        {
            int index = mUICommonTabBar.tabBar.currentIndex;
            if (index >= 0 && index < mFilterValues.Count)
            {
                return mFilterValues[index];
            }
        }
        return uint.MaxValue;
    }

    /// <summary>Adds goods to the owned list.</summary>
    protected void AddBaseGoodsData(ListView<BaseGoods> list)
    {
        AddBaseGoodsData(list, true);
    }

    /// <summary>Adds goods to the owned list or to the other one.</summary>
    protected void AddBaseGoodsData(ListView<BaseGoods> list, bool isOwn)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            AddBaseGoodsData(list[i], isOwn);
        }
    }

    /// <summary>Adds one goods to the owned list or to the other one (null is skipped).</summary>
    protected void AddBaseGoodsData(BaseGoods goods, bool isOwn)
    {
        if (goods == null)
        {
            return;
        }
        if (isOwn)
        {
            ownData.Add(goods);
        }
        else
        {
            unownData.Add(goods);
        }
    }

    /// <summary>Fills and sorts the lists again for the current tab, without drawing.</summary>
    public void RefreshData()
    {
        ownData.Clear();
        unownData.Clear();
        Filter(GetCurrentFilterValue());
        Sort();
    }

    /// <summary>The current tab changed: fills the lists again and draws the bag from its start.</summary>
    protected void TabBarChangeHandler()
    {
        RefreshData();
        RefreshBag(true);
    }

    /// <summary>Draws the bag again, keeping its page.</summary>
    public void RefreshBag()
    {
        RefreshBag(false);
    }

    /// <summary>Draws the bag again; with reset it goes back to its first page and scroll position.</summary>
    public void RefreshBag(bool reset)
    {
        if (collectionBag == null)
        {
            return;
        }
        collectionBag.SetData(ownData, unownData, GetDisplayOwnType());
        if (reset)
        {
            collectionBag.SetPage(0);
            UIScrollView scrollView = collectionBag.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }
        else
        {
            collectionBag.Refresh();
        }
    }

    /// <summary>Fills the lists again for the current tab and draws the bag.</summary>
    public override void Refresh()
    {
        RefreshData();
        RefreshBag(false);
    }

    /// <summary>The cell tapped last, or null.</summary>
    protected GameObject GetSelectedItem()
    {
        return collectionBag == null ? null : collectionBag.selectedItem;
    }

    /// <summary>The cell of a goods of the not-owned list, on the page shown.</summary>
    protected GameObject GetUnownListItem(BaseGoods goods)
    {
        return collectionBag == null ? null : collectionBag.GetItem(goods, false);
    }

    /// <summary>
    /// For the tutorial: turns the bag to the page of the first goods of that id in the owned (or
    /// the other) list and gives its cell; null when it is not listed.
    /// </summary>
    public GameObject GetNewbieGuideListItemGameObject(uint id, bool isOwn)
    {
        if (collectionBag == null)
        {
            return null;
        }
        ListView<BaseGoods> list = isOwn ? ownData : unownData;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].id == id)
            {
                collectionBag.SetPage(collectionBag.GetItemPageIndex(list[i], isOwn, i));
                return collectionBag.GetItem(list[i], isOwn);
            }
        }
        return null;
    }

    /// <summary>For the tutorial: scrolls the bag so that the cell is in view.</summary>
    public void NewbieGuideScrollViewToShow(GameObject go)
    {
        if (collectionBag == null || go == null)
        {
            return;
        }
        UIScrollView scrollView = collectionBag.GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.ScrollToShow(go);
        }
    }

    /// <summary>For the tutorial: the back button of the tab bar.</summary>
    public GameObject GetNewbieGuideCloseGameObject()
    {
        return mUICommonTabBar == null ? null : mUICommonTabBar.backButton;
    }

    private static void SortByQuality(ListView<BaseGoods> list)
    {
        for (int i = 1; i < list.Count; i++)
        {
            BaseGoods goods = list[i];
            int j = i;
            while (j > 0 && ComesAfter(list[j - 1], goods))
            {
                list[j] = list[j - 1];
                j--;
            }
            list[j] = goods;
        }
    }

    private static bool ComesAfter(BaseGoods a, BaseGoods b)
    {
        if (a.GetQuality() != b.GetQuality())
        {
            return a.GetQuality() < b.GetQuality();
        }
        return a.id > b.id;
    }
}
