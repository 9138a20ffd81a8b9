using UnityEngine;

/// <summary>
/// The frame shared by the leader info screens: their tab bar (the upgrade tab among them) and
/// the character's model on display.
/// </summary>
public class UILeaderInfoCommonControl : UIBaseControl
{
    public UITabBar tabBar;

    /// <summary>The tabs, in tab bar order.</summary>
    public UITabBarItem[] tabs = new UITabBarItem[0];

    public UITabBarItem upgradeTab;

    /// <summary>Where the model is shown.</summary>
    public Transform modelRoot;

    private GameObject mLastModel;

    protected override void OnPreInitialize()
    {
        if (tabBar == null)
        {
            return;
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] != null)
            {
                tabBar.AddItem(tabs[i], true);
            }
        }
    }

    /// <summary>The tab at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideTabbarGameObject(uint index)
    {
        if (index >= tabs.Length || tabs[index] == null)
        {
            return null;
        }
        return tabs[index].gameObject;
    }

    public GameObject GetNewbieGuideUpgradeTabbarButton()
    {
        return upgradeTab != null ? upgradeTab.gameObject : null;
    }

    /// <summary>Destroys the model shown and shows this one instead (null: none).</summary>
    public void RefreshModel(GameObject model)
    {
        if (mLastModel != null && mLastModel != model)
        {
            Object.Destroy(mLastModel);
        }
        mLastModel = null;
        SetModel(model);
    }

    /// <summary>The model shown (null when there is none).</summary>
    public GameObject GetLastModal()
    {
        return mLastModel;
    }

    /// <summary>Takes the model over as the one shown, in place of the one shown before (which the caller disposes of).</summary>
    public void SetModel(GameObject model)
    {
        mLastModel = model;
        if (model != null && modelRoot != null)
        {
            model.transform.parent = modelRoot;
        }
    }
}
