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

    public List<UITabBarItem> list = new List<UITabBarItem>();

    private int mCurrentIndex = -1;

    public int currentIndex
    {
        get { return mCurrentIndex; }
        set
        {
            mCurrentIndex = value;
            if (StateChangeEvent != null)
            {
                StateChangeEvent();
            }
        }
    }

    public UITabBarItem currentItem
    {
        get { return mCurrentIndex >= 0 && mCurrentIndex < list.Count ? list[mCurrentIndex] : null; }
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
