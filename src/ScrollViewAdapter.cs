using UnityEngine;

/// <summary>
/// A long vertical list that makes only the rows its scroll view can show, plus a few spare
/// rows, and moves and refills them as the view scrolls. Rows are children of this object, one
/// row per stride (item height plus gap), row 0 at the top.
/// </summary>
public class ScrollViewAdapter : MonoBehaviour
{
    public delegate ScrollViewAdapterItemBase CreateItem();

    public delegate ScrollViewAdapterItemBase InitItem(int index);

    public delegate void RefreshContent(ScrollViewAdapterItemBase item, int dataIndex);

    /// <summary>Spare rows kept beyond the view for the size of the data (the value is the count).</summary>
    public enum DataSizeType
    {
        eLarge = 5
    }

    /// <summary>Makes an empty row.</summary>
    public CreateItem createItem;

    /// <summary>Makes a row and fills it with the data at the index.</summary>
    public InitItem itemInit;

    /// <summary>Refills a row that has moved to show other data.</summary>
    public RefreshContent refreshContent;

    public ListView<ScrollViewAdapterItemBase> itemsList = new ListView<ScrollViewAdapterItemBase>();

    private UIScrollView mScrollView;
    private UIPanel mPanel;
    private int mDataCount;
    private int mItemHeight;
    private int mGap;
    private int mFirstIndex;
    private float mStartClipY;

    public void InitBehavior(UIScrollView scrollView, UIPanel panel, int dataCount)
    {
        mScrollView = scrollView;
        mPanel = panel;
        mDataCount = dataCount < 0 ? 0 : dataCount;
    }

    public void InitItemScale(int itemHeight, int itemWidth)
    {
        InitItemScale(itemHeight, itemWidth, 0);
    }

    public void InitItemScale(int itemHeight, int itemWidth, int gap)
    {
        mItemHeight = itemHeight;
        mGap = gap;
    }

    public void InitContent()
    {
        InitContent(1);
    }

    public void InitContent(DataSizeType sizeType)
    {
        InitContent((int)sizeType);
    }

    /// <summary>
    /// Makes the rows anew: as many as the view shows plus spareCount, never more than there is
    /// data (all of them when the panel does not clip), filled from the first data.
    /// </summary>
    public void InitContent(int spareCount)
    {
        itemsList.Clear();
        mFirstIndex = 0;
        mStartClipY = null != mPanel ? mPanel.clipOffset.y : 0f;
        int rows = mDataCount;
        if (null != mPanel && mPanel.baseClipRegion.w > 0f && Stride() > 0)
        {
            int visible = Mathf.CeilToInt(mPanel.baseClipRegion.w / Stride());
            rows = Mathf.Min(mDataCount, visible + Mathf.Max(spareCount, 0));
        }
        for (int i = 0; i < rows; i++)
        {
            ScrollViewAdapterItemBase item = null;
            if (null != itemInit)
            {
                item = itemInit(i);
            }
            else if (null != createItem)
            {
                item = createItem();
                if (null != item && null != refreshContent)
                {
                    refreshContent(item, i);
                }
            }
            if (null == item)
            {
                continue;
            }
            item.dataIndex = i;
            Place(item, i);
            itemsList.Add(item);
        }
    }

    private void Update()
    {
        if (null == mPanel || itemsList.Count == 0 || itemsList.Count >= mDataCount || Stride() <= 0)
        {
            return;
        }
        // Dragging the content up lowers the panel's clip offset by as much.
        float scrolled = mStartClipY - mPanel.clipOffset.y;
        int first = Mathf.Clamp(Mathf.FloorToInt(scrolled / Stride()), 0, mDataCount - itemsList.Count);
        if (first == mFirstIndex)
        {
            return;
        }
        mFirstIndex = first;
        for (int i = 0; i < itemsList.Count; i++)
        {
            ScrollViewAdapterItemBase item = itemsList[i];
            int index = first + i;
            if (item.dataIndex == index)
            {
                continue;
            }
            item.dataIndex = index;
            Place(item, index);
            if (null != refreshContent)
            {
                refreshContent(item, index);
            }
        }
    }

    private void Place(ScrollViewAdapterItemBase item, int index)
    {
        item.transform.localPosition = new Vector3(0f, -index * Stride(), 0f);
    }

    private float Stride()
    {
        return mItemHeight + mGap;
    }
}
