using Assets.Scripts.Common;

/// <summary>
/// The share panels, made from their prefabs when first used: the got-award panel for one award
/// and the big one for a draw of many.
/// </summary>
public class UIShareManager : MonoSingleton<UIShareManager>
{
    private UIGetAwardSharePanel mGetAwardSharePanel;
    private UIGetAwardSharePanel mBigGetAwardSharePanel;

    /// <summary>Whether share buttons are shown: only when the account can share.</summary>
    public static bool CanShowShareUI()
    {
        return WgShareMgr.CanShare();
    }

    public UIGetAwardSharePanel getAwardSharePanel
    {
        get
        {
            if (mGetAwardSharePanel == null)
            {
                mGetAwardSharePanel = LoadPanel("UIPrefabs/Share/UIGetAwardSharePanel");
            }
            return mGetAwardSharePanel;
        }
    }

    public UIGetAwardSharePanel bigGetAwardSharePanel
    {
        get
        {
            if (mBigGetAwardSharePanel == null)
            {
                mBigGetAwardSharePanel = LoadPanel("UIPrefabs/Share/UIBigGetAwardSharePanel");
            }
            return mBigGetAwardSharePanel;
        }
    }

    private UIGetAwardSharePanel LoadPanel(string path)
    {
        UIGetAwardSharePanel panel = UITools.Instantiate(path, transform).GetComponent<UIGetAwardSharePanel>();
        panel.gameObject.SetActive(false);
        return panel;
    }
}
