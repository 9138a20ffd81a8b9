using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Shows notices (announcements, welcome pictures) over every screen. Each ShowMessage opens a
/// notice of its own, placed above the open notices of the same or lower priority; the control
/// hides when the last one is closed.
/// </summary>
public class UINoticeBoxControl : UIBaseControl
{
    private const string NoticeBoxPrefabPath = "UIPrefabs/Common/UINoticeBox";

    private int mNoticeBoxPrefabID;
    private List<UINoticeBox> mBoxes = new List<UINoticeBox>();

    protected override void OnPreInitialize()
    {
        mNoticeBoxPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(NoticeBoxPrefabPath);
    }

    /// <summary>A notice of the given type, at normal priority.</summary>
    public UINoticeBox ShowMessage(UINoticeBox.Type type, string title, string content, string bgPath, string confirmText, UINoticeBox.ConfirmDelegate confirm, UINoticeBox.CancelDelegate cancel, object param)
    {
        return ShowMessage(CommonBoxPriority.PRIORITY_NORMAL, title, content, bgPath, confirmText, confirm, cancel, param);
    }

    /// <summary>
    /// A notice at the given priority. confirmText (when not empty) replaces the OK text; param
    /// comes back as the notice's delegateParam.
    /// </summary>
    public UINoticeBox ShowMessage(CommonBoxPriority priority, string title, string content, string bgPath, string confirmText, UINoticeBox.ConfirmDelegate confirm, UINoticeBox.CancelDelegate cancel, object param = null)
    {
        controlEnabled = true;
        GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mNoticeBoxPrefabID, transform);
        UINoticeBox box = go.GetComponent<UINoticeBox>();
        box.Show(priority, title, content, bgPath, confirmText, confirm, cancel, param);
        int index = mBoxes.Count;
        while (index > 0 && mBoxes[index - 1].priority > priority)
        {
            index--;
        }
        mBoxes.Insert(index, box);
        for (int i = 0; i < mBoxes.Count; i++)
        {
            mBoxes[i].transform.SetSiblingIndex(i);
        }
        return box;
    }

    public void RemoveBox(UINoticeBox box)
    {
        mBoxes.Remove(box);
        MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(box.gameObject);
        if (mBoxes.Count == 0)
        {
            controlEnabled = false;
        }
    }
}
