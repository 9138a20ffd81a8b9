using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the message box (the UIMessageBox on this control) over every screen. A message asked for
/// while the box is open waits its turn; the control hides when no message is left.
/// </summary>
public class UIMessageBoxControl : UIBaseControl
{
    private class Message
    {
        public string text;
        public UIMessageBox.Type type;
        public UIMessageBox.ConfirmDelegate confirm;
        public UIMessageBox.CancelDelegate cancel;
        public object param;
        public string confirmText;
        public string cancelText;
    }

    private Queue<Message> mWaitList = new Queue<Message>();

    public UIMessageBox ShowMessage(string text)
    {
        return ShowMessage(text, null, null);
    }

    public UIMessageBox ShowMessage(string text, UIMessageBox.ConfirmDelegate confirm)
    {
        return ShowMessage(text, confirm, null);
    }

    public UIMessageBox ShowMessage(string text, UIMessageBox.ConfirmDelegate confirm, UIMessageBox.CancelDelegate cancel)
    {
        // A box with a cancel delegate asks a question; one without only has its OK button.
        return ShowMessage(text, cancel != null ? UIMessageBox.Type.OKCancel : UIMessageBox.Type.OK, confirm, cancel, null, null, null);
    }

    /// <summary>A box of the given type; param comes back as the box's delegateParam.</summary>
    public UIMessageBox ShowMessage(string text, UIMessageBox.Type type, UIMessageBox.ConfirmDelegate confirm, object param)
    {
        return ShowMessage(text, type, confirm, null, param, null, null);
    }

    /// <summary>
    /// A box of the given type; param comes back as the box's delegateParam, and confirmText /
    /// cancelText (when given) replace the button texts.
    /// </summary>
    public UIMessageBox ShowMessage(string text, UIMessageBox.Type type, UIMessageBox.ConfirmDelegate confirm, UIMessageBox.CancelDelegate cancel = null, object param = null, string confirmText = null, string cancelText = null)
    {
        Message message = new Message();
        message.text = text;
        message.type = type;
        message.confirm = confirm;
        message.cancel = cancel;
        message.param = param;
        message.confirmText = confirmText;
        message.cancelText = cancelText;
        mWaitList.Enqueue(message);
        if (!controlEnabled)
        {
            controlEnabled = true;
            ShowNext();
        }
        return GetComponent<UIMessageBox>();
    }

    private void ShowNext()
    {
        Message message = mWaitList.Dequeue();
        GetComponent<UIMessageBox>().Show(message.text, message.type, message.confirm, message.cancel, message.param, message.confirmText, message.cancelText);
    }

    /// <summary>The box's OK button, for the newbie guide to point at; null when no box is open.</summary>
    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return controlEnabled ? GetComponent<UIMessageBox>().confirmButton : null;
    }

    /// <summary>The box was answered: the next message waiting shows, or the control hides.</summary>
    public void CloseBox()
    {
        if (mWaitList.Count > 0)
        {
            ShowNext();
        }
        else
        {
            controlEnabled = false;
        }
    }
}
