using UnityEngine;

/// <summary>
/// One tab of a UITabBar. A tap on it makes it the bar's current tab.
/// </summary>
public class UITabBarItem : MonoBehaviour
{
    public UILabel label;

    /// <summary>The tab the bar starts on (see UITabBar.AddItem).</summary>
    public bool originalSelected;

    /// <summary>The red-dot tip shown on the tab (RefreshTips).</summary>
    public GameObject tips;

    /// <summary>The icon of a tab that shows one (UICommonTabBar.AddItem with an icon name).</summary>
    public UISprite icon;

    /// <summary>The tab's on/off state when it is used as a toggle button.</summary>
    public bool selected;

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

    /// <summary>Shows or hides the tab's tip.</summary>
    public void RefreshTips(bool show)
    {
        if (tips != null)
        {
            tips.SetActive(show);
        }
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
