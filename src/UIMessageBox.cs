using UnityEngine;

/// <summary>
/// One message box: its text and buttons. A tap on a button closes the box and calls the
/// delegate given for that button with the box.
/// </summary>
public class UIMessageBox : MonoBehaviour
{
    public delegate void ConfirmDelegate(UIMessageBox mb);

    public delegate void CancelDelegate(UIMessageBox mb);

    public UILabel content;
    public GameObject confirmButton;
    public GameObject cancelButton;

    public object delegateParam;

    private ConfirmDelegate mConfirmDelegate;
    private CancelDelegate mCancelDelegate;

    public void Show(string text, ConfirmDelegate confirm, CancelDelegate cancel)
    {
        content.text = text;
        mConfirmDelegate = confirm;
        mCancelDelegate = cancel;
        // A box with a cancel delegate asks a question; one without only has its OK button.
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
        UIMessageBoxControl control = GetComponentInParent<UIMessageBoxControl>();
        control.RemoveBox(this);
    }
}
