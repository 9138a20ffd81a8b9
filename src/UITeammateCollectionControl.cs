using UnityEngine;

/// <summary>
/// The teammate collection: tabs, and a scrolling grid of teammate items (row by row, columns
/// per row). An item that can be combined (or strengthened) shows its combine (strengthen) mark.
/// </summary>
public class UITeammateCollectionControl : UIBaseControl
{
    public UITabBar tabBar;

    /// <summary>The tabs, in tab bar order.</summary>
    public UITabBarItem[] tabs = new UITabBarItem[0];

    public GameObject closeButton;

    public UIScrollView scrollView;

    /// <summary>The items of the grid, row by row.</summary>
    public GameObject[] listItems = new GameObject[0];

    /// <summary>The items in a row of the grid.</summary>
    public int columns = 1;

    /// <summary>Per item, the mark shown while it can be combined, and the one shown while it can be strengthened.</summary>
    public GameObject[] combineMarks = new GameObject[0];
    public GameObject[] strengthenMarks = new GameObject[0];

    protected override void OnPreInitialize()
    {
        if (tabBar != null)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] != null)
                {
                    tabBar.AddItem(tabs[i], true);
                }
            }
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    public GameObject GetNewbieGuideCloseGameObject()
    {
        return closeButton;
    }

    /// <summary>The tab at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideTabbarItem(uint index)
    {
        if (index >= tabs.Length || tabs[index] == null)
        {
            return null;
        }
        return tabs[index].gameObject;
    }

    /// <summary>The item in that row and column of the grid (null when there is none).</summary>
    public GameObject GetNewbieGuideListItemGameObject(uint row, uint column)
    {
        if (column >= columns)
        {
            return null;
        }
        long index = (long)row * columns + column;
        if (index >= listItems.Length)
        {
            return null;
        }
        return listItems[index];
    }

    /// <summary>The first item that can be combined.</summary>
    public GameObject GetNewbieGuideListEnableCombineItemGameObject()
    {
        return FirstMarked(combineMarks);
    }

    /// <summary>The first item that can be strengthened.</summary>
    public GameObject GetNewbieGuideListEnableStrengthenItemGameObject()
    {
        return FirstMarked(strengthenMarks);
    }

    private GameObject FirstMarked(GameObject[] marks)
    {
        for (int i = 0; i < listItems.Length && i < marks.Length; i++)
        {
            if (listItems[i] != null && listItems[i].activeSelf && marks[i] != null && marks[i].activeSelf)
            {
                return listItems[i];
            }
        }
        return null;
    }

    /// <summary>Scrolls the grid so that the item is in view.</summary>
    public void NewbieGuideScrollViewToShow(GameObject item)
    {
        if (scrollView != null && item != null)
        {
            scrollView.ScrollToShow(item);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
