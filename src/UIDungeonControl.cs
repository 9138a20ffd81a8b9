/*
 * Wires the dungeon window's buttons when it is first set up. The inspector's difficulty tabs go
 * into the tab bar in array order, and the progress award panel is opened and closed by its two
 * buttons. Both the close button and back just disable the window. The GetNewbieGuide methods hand
 * the tutorial the objects to point at.
 */
using UnityEngine;

/// <summary>
/// A chapter's dungeon window: the difficulty tabs, the chapter's hero, the progress award (its
/// button opens the award, whose confirm button closes it) and the close button.
/// </summary>
public class UIDungeonControl : UIBaseControl
{
    public UITabBar tabBar;

    /// <summary>The difficulty tabs, in tab bar order.</summary>
    public UITabBarItem[] tabs = new UITabBarItem[0];

    public GameObject heroButton;

    public GameObject progressAwardButton;

    public GameObject progressAwardPanel;

    public GameObject progressAwardConfirmButton;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        if (tabBar != null)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] != null)
                {
                    // Null entries are skipped, so the tab bar's indexes shift past them while
                    // GetNewbieGuideTabbarItem still counts positions in the array.
                    tabBar.AddItem(tabs[i], true);
                }
            }
        }
        if (progressAwardButton != null)
        {
            UIEventListener.Get(progressAwardButton).onClick = ProgressAwardClickHandler;
        }
        if (progressAwardConfirmButton != null)
        {
            UIEventListener.Get(progressAwardConfirmButton).onClick = ProgressAwardConfirmClickHandler;
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    protected override void OnIntializeRepeat()
    {
        // Hides the award panel whenever this hook runs, so it shows only after a tap on the award
        // button.
        if (progressAwardPanel != null)
        {
            progressAwardPanel.SetActive(false);
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    /// <summary>The difficulty tab at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideTabbarItem(uint index)
    {
        // The index is unsigned, so only the upper bound needs checking. With three tabs, index 3
        // gives null and index 2 gives the last tab.
        if (index >= tabs.Length || tabs[index] == null)
        {
            return null;
        }
        return tabs[index].gameObject;
    }

    public GameObject GetNewbieGuideHeroButton()
    {
        return heroButton;
    }

    public GameObject GetNewbieGuideProgressAwardButton()
    {
        return progressAwardButton;
    }

    public GameObject GetNewbieGuideProgressAwardConfirmButton()
    {
        return progressAwardConfirmButton;
    }

    private void ProgressAwardClickHandler(GameObject go)
    {
        if (progressAwardPanel != null)
        {
            progressAwardPanel.SetActive(true);
        }
    }

    private void ProgressAwardConfirmClickHandler(GameObject go)
    {
        if (progressAwardPanel != null)
        {
            progressAwardPanel.SetActive(false);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
