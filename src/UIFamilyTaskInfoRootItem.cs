/*
 * Shows a collapsible list header. Init wires the open and close listeners. A click hides the
 * clicked button, shows the other one and reports this header's id through the matching delegate.
 * isOpen changes only when that delegate is set, so the buttons can swap while isOpen keeps its
 * old value.
 */
using UnityEngine;
using PkgData;

/// <summary>
/// 故乡任务列表根项
/// </summary>
public class UIFamilyTaskInfoRootItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UIEventListener openEventListener;
    public UIEventListener closeEventListener;
    public uint id;
    public bool isOpen = true;
    public delegate void TaskListBtnDelegate(uint id);
    public TaskListBtnDelegate OpenTaskListBtnDelegate;
    public TaskListBtnDelegate CloseTaskListBtnDelegate;


    void Awake()
	{
	}

    /// <summary>
    /// Awake wires nothing, so clicks do nothing until Init has run.
    /// </summary>
    public void Init()
    {
        openEventListener.onClick = OpenTaskListBtnClick;
        closeEventListener.onClick = CloseTaskListBtnClick;
    }

    /// <summary>
    /// 刷新Item数据
    /// </summary>
    /// <param name="name">刷新数据</param>
    public void RefreshItem(string name)
    {
        titleLabel.text = name;
    }

    /// <summary>
    /// 打开列表按钮点击
    /// </summary>
    /// <param name="go">点击对象</param>
    private void OpenTaskListBtnClick(GameObject go)
    {
        openEventListener.gameObject.SetActive(false);
        closeEventListener.gameObject.SetActive(true);
        // If no open delegate is set, the buttons still swap, but isOpen is not set to true.
        if (OpenTaskListBtnDelegate != null)
        {
            isOpen = true;
            OpenTaskListBtnDelegate(id);
        }
    }

    /// <summary>
    /// 关闭列表按钮点击
    /// </summary>
    /// <param name="go">点击对象</param>
    private void CloseTaskListBtnClick(GameObject go)
    {
        closeEventListener.gameObject.SetActive(false);
        openEventListener.gameObject.SetActive(true);
        // Mirrors the open handler. With no close delegate set, isOpen stays as it was.
        if (CloseTaskListBtnDelegate != null)
        {
            isOpen = false;
            CloseTaskListBtnDelegate(id);
        }
    }
}
