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
        controlEnabled = true;
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mMessageBoxPrefabID, transform);
        go.transform.SetAsLastSibling();
        UIMessageBox box = go.GetComponent<UIMessageBox>();
        box.Show(text, confirm, cancel);
        mBoxes.Add(box);
        return box;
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
