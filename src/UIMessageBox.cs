using UnityEngine;

/// <summary>
/// The message box of UIMessageBoxControl: its text and buttons. A tap on a button closes the box
/// and calls the delegate given for that button with the box.
/// </summary>
public class UIMessageBox : MonoBehaviour
{
    /// <summary>OK: only the OK button; OKCancel: a question with OK and Cancel.</summary>
    public enum Type
    {
        OK,
        OKCancel,
    }

    public delegate void ConfirmDelegate(UIMessageBox mb);

    public delegate void CancelDelegate(UIMessageBox mb);

    public UILabel content;
    public GameObject confirmButton;
    public GameObject cancelButton;

    /// <summary>What the caller gave ShowMessage to read back in its delegates.</summary>
    public object delegateParam;

    private ConfirmDelegate mConfirmDelegate;
    private CancelDelegate mCancelDelegate;

    public void Show(string text, ConfirmDelegate confirm, CancelDelegate cancel)
    {
        // A box with a cancel delegate asks a question; one without only has its OK button.
        Show(text, cancel != null ? Type.OKCancel : Type.OK, confirm, cancel, null, null, null);
    }

    /// <summary>
    /// Fills the box. The button texts default to the MESSAGE_BOX_CONFIRM / MESSAGE_BOX_CANCEL
    /// strings.
    /// </summary>
    public void Show(string text, Type type, ConfirmDelegate confirm, CancelDelegate cancel, object param, string confirmText, string cancelText)
    {
        content.text = text;
        mConfirmDelegate = confirm;
        mCancelDelegate = cancel;
        delegateParam = param;
        cancelButton.SetActive(type == Type.OKCancel);
        SetButtonText(confirmButton, confirmText != null ? confirmText : Localization.instance.Get("MESSAGE_BOX_CONFIRM"));
        SetButtonText(cancelButton, cancelText != null ? cancelText : Localization.instance.Get("MESSAGE_BOX_CANCEL"));
        UIEventListener.Get(confirmButton).onClick = OnConfirmClick;
        UIEventListener.Get(cancelButton).onClick = OnCancelClick;
    }

    /// <summary>Closes the box as its Cancel button would (the back key).</summary>
    public void Cancel()
    {
        OnCancelClick(cancelButton);
    }

    private void SetButtonText(GameObject button, string text)
    {
        UILabel label = button.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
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
        GetComponent<UIMessageBoxControl>().CloseBox();
    }
}
