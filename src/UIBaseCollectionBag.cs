using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// The grid part of a collection screen: the goods the player owns (ownGrid) and those shown as
/// not owned (unownGrid), one cell each, made from the cell prefab itemPrefabPath. The display type
/// picks the grids shown. With pageSize above 0 the cells are shown a page at a time (prevPage /
/// nextPage flip it); 0 shows them all. A tap on a cell selects it and raises SelectedEvent.
/// Derived bags draw each cell in RefreshItem.
/// </summary>
public abstract class UIBaseCollectionBag : MonoBehaviour
{
    /// <summary>Which of the two lists the bag shows.</summary>
    public enum DisplayType
    {
        /// <summary>Only the owned goods.</summary>
        Own,
        /// <summary>Only the goods shown as not owned.</summary>
        unOwn,
        /// <summary>No split shown: the owned goods, then the others, in one list.</summary>
        NoDisplay
    }

    public delegate void BagDelegate();

    /// <summary>A cell was tapped; selectedItem is that cell.</summary>
    public event BagDelegate SelectedEvent;

    /// <summary>Another page is shown.</summary>
    public event BagDelegate PageChangeEvent;

    public UIGridExtended ownGrid;
    public UIGridExtended unownGrid;
    public string itemPrefabPath;
    public int pageSize;
    public UIEventListener prevPage;
    public UIEventListener nextPage;

    private ListView<BaseGoods> mOwnData = new ListView<BaseGoods>();
    private ListView<BaseGoods> mUnownData = new ListView<BaseGoods>();
    private DisplayType mDisplayType = DisplayType.NoDisplay;
    private int mPage;
    private bool mPrefabLoaded;

    /// <summary>The cell tapped last (null after the cells are drawn again).</summary>
    public GameObject selectedItem { get; private set; }

    public int page
    {
        get { return mPage; }
    }

    /// <summary>Draws one cell: its goods, where it is in its list, and whether it is owned.</summary>
    protected abstract void RefreshItem(GameObject itemGameObject, BaseGoods baseGoods, int index, bool isOwn);

    private void Awake()
    {
        if (prevPage != null)
        {
            prevPage.onClick = PrevPageHandler;
        }
        if (nextPage != null)
        {
            nextPage.onClick = NextPageHandler;
        }
    }

    private void LoadPrefab()
    {
        if (mPrefabLoaded || string.IsNullOrEmpty(itemPrefabPath))
        {
            return;
        }
        mPrefabLoaded = true;
        int prefabId = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath);
        if (ownGrid != null)
        {
            ownGrid.PrefabID = prefabId;
        }
        if (unownGrid != null)
        {
            unownGrid.PrefabID = prefabId;
        }
    }

    /// <summary>Takes the lists to show (kept by reference) and how to show them.</summary>
    public void SetData(ListView<BaseGoods> ownData, ListView<BaseGoods> unownData, DisplayType displayType)
    {
        mOwnData = ownData ?? new ListView<BaseGoods>();
        mUnownData = unownData ?? new ListView<BaseGoods>();
        mDisplayType = displayType;
    }

    /// <summary>The number of pages (at least 1).</summary>
    public int GetPageCount()
    {
        int count = GetShownCount();
        if (pageSize <= 0 || count == 0)
        {
            return 1;
        }
        return (count + pageSize - 1) / pageSize;
    }

    /// <summary>
    /// The page a goods is on: index is its place in the owned list (isOwn) or in the other one;
    /// when that place does not hold it, the goods is looked up. -1 when it is not shown.
    /// </summary>
    public int GetItemPageIndex(BaseGoods goods, bool isOwn, int index)
    {
        ListView<BaseGoods> list = isOwn ? mOwnData : mUnownData;
        if (index < 0 || index >= list.Count || list[index] != goods)
        {
            index = list.IndexOf(goods);
        }
        if (index < 0)
        {
            return -1;
        }
        if (isOwn && mDisplayType == DisplayType.unOwn || !isOwn && mDisplayType == DisplayType.Own)
        {
            return -1;
        }
        int position = (!isOwn && mDisplayType == DisplayType.NoDisplay) ? mOwnData.Count + index : index;
        return pageSize <= 0 ? 0 : position / pageSize;
    }

    /// <summary>Shows that page (kept within the pages there are).</summary>
    public void SetPage(int page)
    {
        if (page < 0)
        {
            return;
        }
        mPage = Mathf.Min(page, GetPageCount() - 1);
        Refresh();
        if (PageChangeEvent != null)
        {
            PageChangeEvent();
        }
    }

    private void PrevPageHandler(GameObject go)
    {
        if (mPage > 0)
        {
            SetPage(mPage - 1);
        }
    }

    private void NextPageHandler(GameObject go)
    {
        if (mPage + 1 < GetPageCount())
        {
            SetPage(mPage + 1);
        }
    }

    /// <summary>Draws the cells of the current page again, from the lists as they are now.</summary>
    public void Refresh()
    {
        LoadPrefab();
        selectedItem = null;
        if (mPage >= GetPageCount())
        {
            mPage = GetPageCount() - 1;
        }

        int first = pageSize <= 0 ? 0 : mPage * pageSize;
        int last = pageSize <= 0 ? GetShownCount() : Mathf.Min(first + pageSize, GetShownCount());
        int ownShown = mDisplayType == DisplayType.unOwn ? 0 : mOwnData.Count;

        int ownFirst = Mathf.Min(first, ownShown);
        int ownLast = Mathf.Min(last, ownShown);
        FillGrid(ownGrid, mOwnData, ownFirst, ownLast, true);
        FillGrid(unownGrid, mUnownData, Mathf.Max(first, ownShown) - ownShown, Mathf.Max(last, ownShown) - ownShown, false);

        if (ownGrid != null)
        {
            ownGrid.gameObject.SetActive(mDisplayType != DisplayType.unOwn);
        }
        if (unownGrid != null)
        {
            unownGrid.gameObject.SetActive(mDisplayType != DisplayType.Own);
        }
        if (prevPage != null)
        {
            prevPage.gameObject.SetActive(pageSize > 0 && mPage > 0);
        }
        if (nextPage != null)
        {
            nextPage.gameObject.SetActive(pageSize > 0 && mPage + 1 < GetPageCount());
        }
        Reposition();
    }

    /// <summary>Lays the shown grids out again.</summary>
    public void Reposition()
    {
        if (ownGrid != null && ownGrid.gameObject.activeSelf)
        {
            ownGrid.Reposition();
        }
        if (unownGrid != null && unownGrid.gameObject.activeSelf)
        {
            unownGrid.Reposition();
        }
    }

    /// <summary>The cell showing that goods on the current page, or null.</summary>
    public GameObject GetItem(BaseGoods goods, bool isOwn)
    {
        UIGridExtended grid = isOwn ? ownGrid : unownGrid;
        if (grid == null || goods == null)
        {
            return null;
        }
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject cell = grid.transform.GetChild(i).gameObject;
            UIBaseBagItem item = cell.GetComponent<UIBaseBagItem>();
            if (item != null && item.baseData == goods)
            {
                return cell;
            }
        }
        return null;
    }

    /// <summary>Returns every cell to the pool (when the screen is disposed).</summary>
    public void SmithyDispose()
    {
        ClearGrid(ownGrid, 0);
        ClearGrid(unownGrid, 0);
        selectedItem = null;
    }

    private int GetShownCount()
    {
        switch (mDisplayType)
        {
            case DisplayType.Own:
                return mOwnData.Count;
            case DisplayType.unOwn:
                return mUnownData.Count;
            default:
                return mOwnData.Count + mUnownData.Count;
        }
    }

    private void FillGrid(UIGridExtended grid, ListView<BaseGoods> data, int first, int last, bool isOwn)
    {
        if (grid == null)
        {
            return;
        }
        int count = Mathf.Max(0, last - first);
        ClearGrid(grid, count);
        for (int i = 0; i < count; i++)
        {
            GameObject cell;
            if (i < grid.transform.childCount)
            {
                cell = grid.transform.GetChild(i).gameObject;
            }
            else
            {
                cell = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(grid.PrefabID, grid.transform, true);
                if (cell == null)
                {
                    return;
                }
                UIEventListener.Get(cell).onClick = ItemClickHandler;
            }
            cell.SetActive(true);
            RefreshItem(cell, data[first + i], first + i, isOwn);
        }
    }

    /// <summary>Frees the grid's cells beyond the first keep.</summary>
    private void ClearGrid(UIGridExtended grid, int keep)
    {
        if (grid == null)
        {
            return;
        }
        int count = grid.transform.childCount;
        GameObject[] cells = new GameObject[Mathf.Max(0, count - keep)];
        for (int i = keep; i < count; i++)
        {
            cells[i - keep] = grid.transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < cells.Length; i++)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(cells[i]);
        }
    }

    private void ItemClickHandler(GameObject go)
    {
        selectedItem = go;
        if (SelectedEvent != null)
        {
            SelectedEvent();
        }
    }
}
