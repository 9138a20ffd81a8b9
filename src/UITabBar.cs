using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tabs. Setting currentIndex, or tapping a tab, selects it and raises
/// StateChangeEvent; -1 means no tab is selected.
/// </summary>
public class UITabBar : MonoBehaviour
{
    public delegate void StateChangeDelegate();

    public event StateChangeDelegate StateChangeEvent;

    public delegate void PreStateChangeDelegate(int index);

    /// <summary>Raised with the tab about to be selected by a tap or SetCurrentIndex; StopEvent cancels the change.</summary>
    public event PreStateChangeDelegate PreStateChangeEvent;

    private bool mStopped;

    public List<UITabBarItem> list = new List<UITabBarItem>();

    private int mCurrentIndex = -1;

    private bool mRaising;

    public int currentIndex
    {
        get { return mCurrentIndex; }
        set
        {
            // A handler that sets again the tab it is being told of raises no second event.
            if (mRaising && mCurrentIndex == value)
            {
                return;
            }
            mCurrentIndex = value;
            if (StateChangeEvent != null)
            {
                bool raising = mRaising;
                mRaising = true;
                try
                {
                    StateChangeEvent();
                }
                finally
                {
                    mRaising = raising;
                }
            }
        }
    }

    public UITabBarItem currentItem
    {
        get { return mCurrentIndex >= 0 && mCurrentIndex < list.Count ? list[mCurrentIndex] : null; }
    }

    /// <summary>Selects the tab unless a PreStateChangeEvent handler calls StopEvent.</summary>
    public void SetCurrentIndex(int index)
    {
        mStopped = false;
        if (PreStateChangeEvent != null)
        {
            PreStateChangeEvent(index);
        }
        if (mStopped)
        {
            mStopped = false;
            return;
        }
        currentIndex = index;
    }

    /// <summary>
    /// Selects the tab; with checkPreEvent false the PreStateChangeEvent handlers are not asked
    /// (a forced switch, e.g. back to the first tab).
    /// </summary>
    public void SetCurrentIndex(int index, bool checkPreEvent)
    {
        if (checkPreEvent)
        {
            SetCurrentIndex(index);
        }
        else
        {
            currentIndex = index;
        }
    }

    /// <summary>The number of tabs.</summary>
    public int count
    {
        get { return list.Count; }
    }

    /// <summary>The tabs laid out in the prefab belong to this bar from the start.</summary>
    private void Awake()
    {
        foreach (UITabBarItem item in list)
        {
            if (item != null)
            {
                item.SetTabBar(this);
            }
        }
    }

    /// <summary>Called from a PreStateChangeEvent handler: the tab change does not happen.</summary>
    public void StopEvent()
    {
        mStopped = true;
    }

    public void AddItem(UITabBarItem item)
    {
        list.Add(item);
        item.SetTabBar(this);
    }

    /// <summary>
    /// Adds the tab; with selectOriginal a tab marked originalSelected becomes the current one.
    /// </summary>
    public void AddItem(UITabBarItem item, bool selectOriginal)
    {
        AddItem(item);
        if (selectOriginal && item.originalSelected)
        {
            currentIndex = list.Count - 1;
        }
    }
}
