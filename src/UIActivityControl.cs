using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// The activities window: the list of activities (by activity id), the single button of the
/// activity shown, and the daily sign-in panel. Shown, it asks for the running activities and
/// lists them; choosing one shows its panel and loads its data.
/// </summary>
public class UIActivityControl : UIBaseControl
{
    /// <summary>The grid the activity buttons are listed in, and where an activity's panel shows.</summary>
    public Transform activityList;
    public Transform contentRoot;

    private string mBtnPrefabPath = "UIPrefabs/Activity/UIActivityBtn";
    private int mBtnPrefabID;

    /// <summary>The panel of each activity kind, made the first time one is chosen.</summary>
    private Dictionary<string, UIActivityContentPanel> mPanels = new Dictionary<string, UIActivityContentPanel>();

    private ActivityInfo mSelected;

    public GameObject[] activityItems = new GameObject[0];

    /// <summary>The activity id of each list item.</summary>
    public uint[] activityIDs = new uint[0];

    /// <summary>The button of an activity that has only one.</summary>
    public GameObject singleButton;

    public UIActivitySignInPanel signInPanel;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
        mBtnPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mBtnPrefabPath);
    }

    protected override void OnControlEnable()
    {
        ActivityManager.Instance.ReqActivityList(ActivityListHandler);
    }

    /// <summary>Ticks the activities' logic (the month card's daily countdown) while the window is open.</summary>
    void Update()
    {
        ActivityManager.Instance.DoUpdate();
    }

    /// <summary>Lists a button per activity and shows the one chosen before (or the first).</summary>
    private void ActivityListHandler()
    {
        if (!controlEnabled)
        {
            return;
        }
        while (activityList.childCount != 0)
        {
            GameObject old = activityList.GetChild(0).gameObject;
            UIEventListener.Get(old).onClick = null;
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(old);
        }
        List<ActivityInfo> list = ActivityManager.Instance.activityList;
        activityItems = new GameObject[list.Count];
        activityIDs = new uint[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mBtnPrefabID, activityList, true);
            UIActivityBtn btn = go.GetComponent<UIActivityBtn>();
            list[i].ui.btn = btn;
            btn.RefreshActivityBtn(list[i]);
            UIEventListener.Get(go).onClick = ActivityClickHandler;
            activityItems[i] = go;
            activityIDs[i] = list[i].data.stHydraActivityData.dwActID;
        }
        activityList.GetComponent<UIGridExtended>().Reposition();
        if (list.Count == 0)
        {
            ShowActivity(null);
        }
        else
        {
            ShowActivity(list.Contains(mSelected) ? mSelected : list[0]);
        }
    }

    private void ActivityClickHandler(GameObject go)
    {
        List<ActivityInfo> list = ActivityManager.Instance.activityList;
        for (int i = 0; i < activityItems.Length && i < list.Count; i++)
        {
            if (activityItems[i] == go)
            {
                ShowActivity(list[i]);
                return;
            }
        }
    }

    /// <summary>Shows the activity's panel (hiding the others) and loads its data into it.</summary>
    private void ShowActivity(ActivityInfo info)
    {
        mSelected = info;
        string path = info != null ? GetPanelPath(info) : null;
        foreach (KeyValuePair<string, UIActivityContentPanel> pair in mPanels)
        {
            pair.Value.gameObject.SetActive(pair.Key == path);
        }
        if (path == null)
        {
            return;
        }
        UIActivityContentPanel panel;
        if (!mPanels.TryGetValue(path, out panel))
        {
            GameObject go = Object.Instantiate(Resources.Load(path), contentRoot) as GameObject;
            go.name = Resources.Load(path).name;
            panel = go.GetComponent<UIActivityContentPanel>();
            mPanels[path] = panel;
        }
        // A panel shows one activity at a time: the others of its kind let go of it.
        List<ActivityInfo> list = ActivityManager.Instance.activityList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != info && list[i].ui.panel == panel)
            {
                list[i].ui.panel = null;
            }
        }
        panel.RefreshActivityPanel(info);
        info.logic.LoadActivityData(true);
    }

    /// <summary>The panel prefab of the activity's kind.</summary>
    private string GetPanelPath(ActivityInfo info)
    {
        if (info.logic is ActivityMonthCard)
        {
            return "UIPrefabs/Activity/UIActivityPanelMonthCard";
        }
        return null;
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    /// <summary>The list item of that activity (null when the list does not hold it).</summary>
    public GameObject GetNewbieGuideActivityGameObject(uint activityID)
    {
        for (int i = 0; i < activityItems.Length && i < activityIDs.Length; i++)
        {
            if (activityIDs[i] == activityID)
            {
                return activityItems[i];
            }
        }
        return null;
    }

    public GameObject GetNewbieGuideSingleButtonGameObject()
    {
        return singleButton;
    }

    /// <summary>The close button of the sign-in panel.</summary>
    public GameObject GetSignCloseObject()
    {
        return signInPanel != null ? signInPanel.GetNewbieGuideCloseGameObject() : null;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
