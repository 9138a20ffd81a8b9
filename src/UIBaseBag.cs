using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// A bag of goods shown as cells in a grid (the grid is this object, the cells its children):
/// Refresh rebuilds the cells keeping the selection, a tap on a cell selects it and shows its
/// info, Sort flips the order. Subclasses fill the cells (ResetList) and show the info.
/// </summary>
public abstract class UIBaseBag : MonoBehaviour
{
    /// <summary>The bag shows at least this many cells, empty ones after the goods.</summary>
    public int minSlotNum;

    protected ListView<UIBaseBagItem> mBagList = new ListView<UIBaseBagItem>();
    protected UIBaseBagItem mSelectedItem;

    /// <summary>The order Sort switches: true for the highest first.</summary>
    protected bool mIsSort = true;

    protected UIScrollView mScrollView;
    protected UIGrid mGrid;
    protected UIScrollBar mScrollBar;
    protected GameObject mBottomBar;
    protected int mBottomBarHeight;

    /// <summary>
    /// Finds the grid and the scroll view the bag lies in and keeps the scroll bar and the bottom
    /// bar (with its height) laid out with the list.
    /// </summary>
    public void PreInitialize(UIScrollBar scrollBar, GameObject bottomBar, int bottomBarHeight)
    {
        mGrid = GetComponent<UIGrid>();
        mScrollView = GetComponentInParent<UIScrollView>();
        mScrollBar = scrollBar;
        mBottomBar = bottomBar;
        mBottomBarHeight = bottomBarHeight;
    }

    /// <summary>Rebuilds the cells; the goods selected before stays selected if it is still there.</summary>
    public void Refresh()
    {
        BaseGoods selectedData = mSelectedItem != null ? mSelectedItem.baseData : null;
        ClearList();
        ResetList(selectedData);
        if (mGrid != null)
        {
            mGrid.Reposition();
        }
        if (mSelectedItem != null)
        {
            RefreshInfo(mSelectedItem.baseData);
        }
    }

    /// <summary>Flips the order and rebuilds the cells.</summary>
    public void Sort()
    {
        mIsSort = !mIsSort;
        Refresh();
    }

    /// <summary>Drops the selection and the info of it.</summary>
    public void CloseInfo()
    {
        if (mSelectedItem != null)
        {
            mSelectedItem.selected = false;
            mSelectedItem = null;
        }
        RefreshInfo(null);
    }

    /// <summary>Puts the cells of the goods into the bag; selectedData is the goods to keep selected.</summary>
    protected abstract void ResetList(BaseGoods selectedData);

    /// <summary>Shows the info of the selected goods (null: none); the bag itself shows none.</summary>
    protected virtual void RefreshInfo(BaseGoods data)
    {
    }

    /// <summary>Runs before a tapped cell becomes the selection; nothing by default.</summary>
    protected virtual void PreClickHandler()
    {
    }

    /// <summary>Runs after a tapped cell became the selection; nothing by default.</summary>
    protected virtual void PostClickHandler()
    {
    }

    /// <summary>The number of cells the bag shows at least.</summary>
    protected virtual int GetEmptySlotNum()
    {
        return minSlotNum;
    }

    /// <summary>Adds a cell to the bag; a tap on it selects it.</summary>
    protected void AddItemToBagList(UIBaseBagItem item)
    {
        mBagList.Add(item);
        UIEventListener.Get(item.gameObject).onClick = ItemClickHandler;
    }

    private void ItemClickHandler(GameObject go)
    {
        UIBaseBagItem item = go.GetComponent<UIBaseBagItem>();
        if (item == null || item.baseData == null)
        {
            return;
        }
        PreClickHandler();
        if (mSelectedItem != null)
        {
            mSelectedItem.selected = false;
        }
        mSelectedItem = item;
        item.selected = true;
        RefreshInfo(item.baseData);
        PostClickHandler();
    }

    private void ClearList()
    {
        for (int i = 0; i < mBagList.Count; i++)
        {
            if (mBagList[i] != null)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(mBagList[i].gameObject);
            }
        }
        mBagList.Clear();
        mSelectedItem = null;
    }
}
