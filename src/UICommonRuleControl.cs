using UnityEngine;

/// <summary>
/// The rules window: a text explaining a feature, closed with its close button. The view id
/// names which screen opened it (the CommonRuleConfig.view_id values or a plain number).
/// </summary>
public class UICommonRuleControl : UIBaseControl
{
    public delegate void CloseDelegate();

    public UILabel contentLabel;
    public GameObject closeButton;

    private int mViewId;
    private CloseDelegate mCloseDelegate;

    /// <summary>The id of the view the window was last opened for.</summary>
    public int viewId
    {
        get { return mViewId; }
    }

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(closeButton).onClick = OnCloseClick;
    }

    public void Show(string text, int viewId, CloseDelegate onClose = null)
    {
        mViewId = viewId;
        mCloseDelegate = onClose;
        contentLabel.text = text;
        controlEnabled = true;
    }

    public override void OnBack()
    {
        OnCloseClick(closeButton);
    }

    private void OnCloseClick(GameObject go)
    {
        controlEnabled = false;
        CloseDelegate onClose = mCloseDelegate;
        mCloseDelegate = null;
        if (onClose != null)
        {
            onClose();
        }
    }
}
