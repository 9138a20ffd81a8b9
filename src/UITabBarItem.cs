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

    /// <summary>The lock shown on a locked tab (ShowLockIcon).</summary>
    public GameObject lockIcon;

    /// <summary>What the tab shows while it is selected, and while it is not (set by the screen).</summary>
    public GameObject selectedState;
    public GameObject unSelectedState;

    /// <summary>The tab is locked (SetLock); the screen's handlers refuse to switch to it.</summary>
    public bool isLock;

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

    /// <summary>Whether the tab's tip is shown.</summary>
    public bool GetTipsShow()
    {
        return tips != null && tips.activeSelf;
    }

    /// <summary>A disabled tab ignores taps.</summary>
    public void SetEnable(bool enable)
    {
        mEnable = enable;
    }

    /// <summary>A locked tab's label is greyed; a tap still reaches the bar, whose handlers tell why it is locked.</summary>
    public void SetLock(bool locked)
    {
        isLock = locked;
        if (label != null)
        {
            label.color = locked ? Color.gray : Color.white;
        }
    }

    public void ShowLockIcon(bool show)
    {
        if (lockIcon != null)
        {
            lockIcon.SetActive(show);
        }
    }

    private void OnClick()
    {
        if (mEnable && mTabBar != null && mTabBar.list.Contains(this))
        {
            mTabBar.SetCurrentIndex(mTabBar.list.IndexOf(this));
        }
    }
}
