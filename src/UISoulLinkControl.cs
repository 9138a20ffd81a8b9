using UnityEngine;

/// <summary>
/// The soul link window: its tabs show the list of masters (the leader and the teammates whose
/// souls can be linked) or the link skills. Tapping a master opens its detail with the slaver
/// linked to it; tapping the slaver's icon opens the list to choose a slaver from.
/// </summary>
public class UISoulLinkControl : UIBaseControl
{
    public UITabBar tabBar;

    /// <summary>The tabs, in order: the master list, the skills.</summary>
    public UITabBarItem[] tabs = new UITabBarItem[0];

    public GameObject closeBtn;

    public UISoulLinkMasterListPanel masterListPanel;

    public UISoulLinkDetailPanel detailPanel;

    public UISoulLinkChoosePanel choosePanel;

    public UISoulLinkSkillPanel skillPanel;

    protected override void OnPreInitialize()
    {
        if (tabBar != null)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] != null)
                {
                    tabBar.AddItem(tabs[i]);
                }
            }
            tabBar.StateChangeEvent += TabChangeHandler;
        }
        if (closeBtn != null)
        {
            UIEventListener.Get(closeBtn).onClick = CloseClickHandler;
        }
        if (masterListPanel != null)
        {
            masterListPanel.onSelect = MasterSelectHandler;
            masterListPanel.Initialize();
        }
        if (detailPanel != null && detailPanel.slaverInfo != null)
        {
            UIEventListener.Get(detailPanel.slaverInfo.gameObject).onClick = SlaverClickHandler;
        }
        if (skillPanel != null && skillPanel.confirmButton != null)
        {
            UIEventListener.Get(skillPanel.confirmButton).onClick = SkillActivateClickHandler;
        }
        if (choosePanel != null)
        {
            choosePanel.onSelect = SlaverSelectHandler;
            choosePanel.Initialize();
        }
    }

    protected override void OnIntializeRepeat()
    {
        if (tabBar != null && tabBar.list.Count > 0)
        {
            tabBar.currentIndex = 0;
        }
        else
        {
            ShowPanels(true);
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    private void TabChangeHandler()
    {
        ShowPanels(tabBar.currentIndex <= 0);
    }

    /// <summary>Shows the master list (or the skills), with the detail and the choice closed.</summary>
    private void ShowPanels(bool masters)
    {
        SetActive(masterListPanel, masters);
        SetActive(skillPanel, !masters);
        SetActive(detailPanel, false);
        SetActive(choosePanel, false);
    }

    private void MasterSelectHandler(GameObject go)
    {
        SetActive(detailPanel, true);
    }

    private void SlaverClickHandler(GameObject go)
    {
        SetActive(choosePanel, true);
    }

    private void SlaverSelectHandler(GameObject go)
    {
        SetActive(choosePanel, false);
    }

    private void SkillActivateClickHandler(GameObject go)
    {
        if (skillPanel.activeMark != null)
        {
            skillPanel.activeMark.SetActive(true);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        if (choosePanel != null && choosePanel.gameObject.activeSelf)
        {
            SetActive(choosePanel, false);
        }
        else if (detailPanel != null && detailPanel.gameObject.activeSelf)
        {
            SetActive(detailPanel, false);
        }
        else
        {
            controlEnabled = false;
        }
    }

    private static void SetActive(MonoBehaviour panel, bool active)
    {
        if (panel != null)
        {
            panel.gameObject.SetActive(active);
        }
    }
}
