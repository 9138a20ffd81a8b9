using UnityEngine;

/// <summary>
/// One tab of a UITabBar. A tap on it makes it the bar's current tab.
/// </summary>
public class UITabBarItem : MonoBehaviour
{
    public UILabel label;

    /// <summary>The tab the bar starts on (see UITabBar.AddItem).</summary>
    public bool originalSelected;

    private UITabBar mTabBar;

    private bool mEnable = true;

    public void SetTabBar(UITabBar tabBar)
    {
        mTabBar = tabBar;
    }

    public void SetText(string text)
    {
        label.text = text;
    }

    /// <summary>The text in two parts, written one after the other.</summary>
    public void SetText(string preText, string postText)
    {
        label.text = preText + postText;
    }

    /// <summary>A disabled tab ignores taps.</summary>
    public void SetEnable(bool enable)
    {
        mEnable = enable;
    }

    private void OnClick()
    {
        if (mEnable && mTabBar != null && mTabBar.list.Contains(this))
        {
            mTabBar.currentIndex = mTabBar.list.IndexOf(this);
        }
    }
}
