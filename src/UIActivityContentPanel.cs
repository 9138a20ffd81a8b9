using UnityEngine;

/// <summary>
/// Base of the panel that shows one activity's content inside the activity screen.
/// </summary>
public class UIActivityContentPanel : MonoBehaviour
{
    public UIScrollView mScrollView;

    protected ActivityInfo mInfo;

    /// <summary>Finds the scroll view the content rows scroll in when the prefab does not set it.</summary>
    protected void Awake()
    {
        if (mScrollView == null)
        {
            mScrollView = GetComponentInChildren<UIScrollView>();
        }
    }

    /// <summary>Binds the panel to the activity and shows it on the activity's views.</summary>
    public virtual void RefreshActivityPanel(ActivityInfo info)
    {
        mInfo = info;
        if (info != null && info.ui != null)
        {
            info.ui.panel = this;
        }
    }
}
