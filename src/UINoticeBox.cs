using UnityEngine;

/// <summary>
/// One notice: a title, a text and a background picture, with an OK button (and a Cancel button
/// when a cancel delegate is given). A tap closes the notice and calls the button's delegate.
/// </summary>
public class UINoticeBox : MonoBehaviour
{
    /// <summary>OK: a notice read and closed with its OK button.</summary>
    public enum Type
    {
        OK,
    }

    public delegate void ConfirmDelegate(UINoticeBox nb);

    public delegate void CancelDelegate(UINoticeBox nb);

    public UILabel title;
    public UILabel content;
    public UITexture background;
    public GameObject confirmButton;
    public GameObject cancelButton;

    /// <summary>What the caller gave ShowMessage to read back in its delegates.</summary>
    public object delegateParam;

    public CommonBoxPriority priority;

    private ConfirmDelegate mConfirmDelegate;
    private CancelDelegate mCancelDelegate;

    /// <summary>Fills the notice; the picture is loaded from Resources at bgPath when one is given.</summary>
    public void Show(CommonBoxPriority boxPriority, string titleText, string contentText, string bgPath, string confirmText, ConfirmDelegate confirm, CancelDelegate cancel, object param)
    {
        priority = boxPriority;
        title.text = titleText != null ? titleText : string.Empty;
        content.text = contentText != null ? contentText : string.Empty;
        background.mainTexture = string.IsNullOrEmpty(bgPath) ? null : Resources.Load<Texture2D>(bgPath);
        mConfirmDelegate = confirm;
        mCancelDelegate = cancel;
        delegateParam = param;
        UILabel confirmLabel = confirmButton.GetComponent<UILabel>();
        if (confirmLabel != null)
        {
            confirmLabel.text = string.IsNullOrEmpty(confirmText) ? Localization.instance.Get("MESSAGE_BOX_CONFIRM") : confirmText;
        }
        cancelButton.SetActive(cancel != null);
        UIEventListener.Get(confirmButton).onClick = OnConfirmClick;
        UIEventListener.Get(cancelButton).onClick = OnCancelClick;
    }

    private void OnConfirmClick(GameObject go)
    {
        Close();
        if (mConfirmDelegate != null)
        {
            mConfirmDelegate(this);
        }
    }

    private void OnCancelClick(GameObject go)
    {
        Close();
        if (mCancelDelegate != null)
        {
            mCancelDelegate(this);
        }
    }

    private void Close()
    {
        UINoticeBoxControl control = GetComponentInParent<UINoticeBoxControl>();
        control.RemoveBox(this);
    }
}
