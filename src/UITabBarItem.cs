using UnityEngine;

/// <summary>
/// One tab of a UITabBar. A tap on it makes it the bar's current tab.
/// </summary>
public class UITabBarItem : MonoBehaviour
{
    public UILabel label;

    private UITabBar mTabBar;

    public void SetTabBar(UITabBar tabBar)
    {
        mTabBar = tabBar;
    }

    public void SetText(string text)
    {
        label.text = text;
    }

    private void OnClick()
    {
        if (mTabBar != null && mTabBar.list.Contains(this))
        {
            mTabBar.currentIndex = mTabBar.list.IndexOf(this);
        }
    }
}
