/*
 * Thin wrapper that forwards the content panel's calls to baseBag and re-raises the bag's
 * SelectedChangeEvent and ShowEffectEvent as its own. PreInitialize wires the sort button and
 * hands the scroll bar and bottom bar to the bag. Initialize then passes on the shared selection
 * array and subscribes to the bag's events.
 */
using UnityEngine;

public class UISummonBeastBaseContent : MonoBehaviour
{
    public delegate void ContentDelegate();
    public event ContentDelegate SelectedChangeEvent;
    public event ContentDelegate ShowEffectEvent;

    public UISummonBeastBaseBag baseBag;
    public GameObject sortButton;
    public UIScrollBar scrollBar;
    public GameObject bottomBar;
    public int bottomBarHeight;

    public SummonBeast selectedData
    {
        get
        {
            // Returns null when the bag has no selected item.
            if (null != baseBag.selectedItem)
            {
                return baseBag.selectedItem.data;
            }

            return null;
        }
    }

    public UISummonBeastBagItem selectedItem
    {
        get
        {
            return baseBag.selectedItem;
        }
    }

    public void PreInitialize()
    {
        if (null != sortButton)
        {
            UIEventListener.Get(sortButton).onClick = SortClickHandler;
        }
        baseBag.PreInitialize(scrollBar, bottomBar, bottomBarHeight);
    }

    public virtual void Initialize(BaseItem[] selectedDataList)
    {
        baseBag.Initialize(selectedDataList);
        // Each call adds another subscription, so calling Initialize twice would raise each
        // content event twice for every bag event.
        baseBag.SelectedChangeEvent += BagSelectedChangeHandler;
        baseBag.ShowEffectEvent += BagShowEffectHandler;
    }

    private void BagSelectedChangeHandler()
    {
        // The event is re-raised only when something subscribed to this content; otherwise the bag
        // event stops here.
        if (SelectedChangeEvent != null)
        {
            SelectedChangeEvent();
        }
    }

    private void BagShowEffectHandler()
    {
        if (ShowEffectEvent != null)
        {
            ShowEffectEvent();
        }
    }

    private void SortClickHandler(GameObject go)
    {
        baseBag.Sort();
    }

    public void RefreshBagInfo()
    {
        baseBag.RefreshInfo();
    }

    /// <summary>
    /// Reset performs a full bag Refresh rather than RefreshInfo.
    /// </summary>
    public void Reset()
    {
        baseBag.Refresh();
    }

    public void ShowEffectComplete()
    {
        baseBag.ShowEffectComplete();
    }

    public void ConfirmClickHandler()
    {
        baseBag.ConfirmClickHandler();
    }

    public void CloseInfo()
    {
        baseBag.CloseInfo();
    }

    public GameObject GetNewbieGuideListItemGameObject(uint type)
    {
        return baseBag.GetNewbieGuideListItemGameObject(type);
    }
}
