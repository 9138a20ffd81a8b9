using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Shows message boxes over every screen. Each ShowMessage opens a box of its own on top of the
/// others; the control hides when the last box is closed.
/// </summary>
public class UIMessageBoxControl : UIBaseControl
{
    private const string MessageBoxPrefabPath = "UIPrefabs/Common/UIMessageBox";

    private int mMessageBoxPrefabID;
    private List<UIMessageBox> mBoxes = new List<UIMessageBox>();

    protected override void OnPreInitialize()
    {
        mMessageBoxPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(MessageBoxPrefabPath);
    }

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
        controlEnabled = true;
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mMessageBoxPrefabID, transform);
        go.transform.SetAsLastSibling();
        UIMessageBox box = go.GetComponent<UIMessageBox>();
        box.Show(text, type, confirm, cancel, param, confirmText, cancelText);
        mBoxes.Add(box);
        return box;
    }

    /// <summary>The OK button of the top box, for the newbie guide to point at; null when no box is open.</summary>
    public GameObject GetNewbieGuideConfirmGameObject()
    {
        if (mBoxes.Count == 0)
        {
            return null;
        }
        return mBoxes[mBoxes.Count - 1].confirmButton;
    }

    public void RemoveBox(UIMessageBox box)
    {
        mBoxes.Remove(box);
        MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(box.gameObject);
        if (mBoxes.Count == 0)
        {
            controlEnabled = false;
        }
    }
}
