/// <summary>
/// The common base of the info screens' shared part (model and tab bar) that sits beside each
/// info tab, e.g. UISummonBeastInfoCommonControl. Each makes its tab bar from the shared prefab
/// at commonTabBarPrefabPath.
/// </summary>
public class UIBaseInfoCommonControl : UIBaseControl
{
    /// <summary>The prefab of the shared tab bar (UICommonTabBar).</summary>
    public static string commonTabBarPrefabPath = "UIPrefabs/Common/UICommonTabBar";

    /// <summary>The tab bar made from that prefab (null before).</summary>
    protected UICommonTabBar mUICommonTabBar;
}
