using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// The tab bar shared by the screens with tabs: a row of tabs made from the tab prefab
/// itemPrefabPath under grid, the UITabBar that selects them, and the screen's back button.
/// </summary>
public class UICommonTabBar : MonoBehaviour
{
    public UITabBar tabBar;
    public UIGrid grid;
    public GameObject backButton;
    public string itemPrefabPath;

    private int mPrefabId = -1;

    /// <summary>Adds a tab with that text.</summary>
    public UITabBarItem AddItem(string text)
    {
        return AddItem(text, string.Empty, null);
    }

    /// <summary>
    /// Adds a tab with that text; with selectOriginal a tab prefab marked originalSelected becomes
    /// the current tab.
    /// </summary>
    public UITabBarItem AddItem(string text, bool selectOriginal)
    {
        UITabBarItem item = AddItem(text, string.Empty, null);
        if (item != null && selectOriginal && item.originalSelected)
        {
            tabBar.currentIndex = tabBar.list.Count - 1;
        }
        return item;
    }

    /// <summary>
    /// Adds a tab whose text is in two parts, with the icon of that sprite name (null: no icon).
    /// Null when the tab prefab cannot be made.
    /// </summary>
    public UITabBarItem AddItem(string preText, string postText, string iconName)
    {
        if (mPrefabId < 0)
        {
            mPrefabId = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath);
        }
        Transform parent = grid != null ? grid.transform : transform;
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabId, parent, true);
        if (go == null)
        {
            return null;
        }
        UITabBarItem item = go.GetComponent<UITabBarItem>();
        if (item == null)
        {
            item = go.AddComponent<UITabBarItem>();
        }
        if (item.label != null)
        {
            item.SetText(preText, postText);
        }
        if (item.icon != null)
        {
            item.icon.gameObject.SetActive(!string.IsNullOrEmpty(iconName));
            item.icon.spriteName = iconName;
        }
        tabBar.AddItem(item);
        return item;
    }

    /// <summary>Lays the tabs out again.</summary>
    public void Reposition()
    {
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
