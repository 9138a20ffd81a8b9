/*
 * Builds the formation-type list from pooled item instances and tracks which item is selected.
 * RefreshContent frees the old children, spawns one item per matrix type that has a deploy state
 * and marks the current deploy's type. A click raises SelectedEvent(id, false) without moving the
 * highlight; the owner calls ConfirmSelected(id) for that. Unlock redraws one item as unlocked.
 */
using UnityEngine;
using Assets.Scripts.Common;

using PkgData;

using Deploy;

/// <summary>
/// 新版布阵类型列表
/// </summary>
public class UINewDeployTypeList : MonoBehaviour
{
    /// <summary>
    /// This class always passes false for force.
    /// </summary>
    public delegate void DeployTypeDelegate(uint id, bool force);

    /// <summary>
    /// GridContainer
    /// </summary>
    public UIGridExtended grid;

    public UISprite background;

    public event DeployTypeDelegate SelectedEvent;

    public UINewDeployTypeItem selectedItem { get; private set; }

    private string itemPrefabPath = "UIPrefabs/Hall/UINewDeployTypeItem";

    private int itemPrefabID = -1;

    public void RefreshContent()
    {
        // The loop ends only when FreePrefab takes the child off this transform; otherwise
        // childCount never drops.
        while (transform.childCount != 0)
        {
            Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }

        itemPrefabID = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath);

        var matrixTypes = DeployStateManager.GetInstance().GetMatrixTypeArr();
        if (null == matrixTypes) return;

        int length = matrixTypes.Length;
        //获取当前阵法类型
        uint currType = 1;
        var deploy = DeployManager.GetInstance().GetCurrentDeploy(false);
        if (deploy != null)
        {
            currType = deploy.GetDeployType();
        }

        for (int i = 0; i < length; i++)
        {
            var type = matrixTypes[i];
            RefreshContent(type, currType);
        }
        if (null != grid)
        {
            grid.Reposition();
            if (null != background)
            {
                // Height is verticalGap times the item count plus one, e.g. gap 60 with 4 items
                // gives 300.
                background.height = (int)(grid.verticalGap * (transform.childCount + 1));
            }
        }
    }

    private void RefreshContent(MatrixType matrixType, uint currentType)
    {
        DeployState state = Assets.Scripts.Common.MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(matrixType.dwID);
        // Matrix types without a DeployState get no item, so childCount can be below
        // matrixTypes.Length.
        if (state != null)
        {
            UINewDeployTypeItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(itemPrefabID, transform, true, true).GetComponent<UINewDeployTypeItem>();

            if (null != item && item.clickListener != null)
            {
                bool isCurrent = currentType == state.id;
                item.clickListener.onClick = ClickHandler;
                item.RefreshContent(matrixType, state.isUnlock, false);

                // During a refresh the current type also raises SelectedEvent, then is highlighted
                // directly.
                if (isCurrent)
                {
                    DispatchSelectedEvent(item.id);
                    ConfirmSelected(item);
                }
            }
        }
    }

    private void ClickHandler(GameObject go)
    {
        UINewDeployTypeItem item = go.GetComponent<UINewDeployTypeItem>();
        // The item is looked up on the clicked GameObject itself; a click on the selected item is
        // ignored.
        if (null != item && item != selectedItem)
        {
            DispatchSelectedEvent(item.id);
        }
    }

    public void ConfirmSelected(uint id)
    {
        int length = transform.childCount;
        for (int i = 0; i < length; i++)
        {
            UINewDeployTypeItem item = transform.GetChild(i).GetComponent<UINewDeployTypeItem>();
            // Stops at the first matching id; an unknown id leaves the selection unchanged.
            if (null != item && item.id == id)
            {
                ConfirmSelected(item);
                break;
            }
        }
    }

    public void Unlock(uint id)
    {
        int length = transform.childCount;
        for (int i = 0; i < length; i++)
        {
            UINewDeployTypeItem item = transform.GetChild(i).GetComponent<UINewDeployTypeItem>();
            if (null != item && item.id == id)
            {
                MatrixType type = DeployStateManager.GetInstance().GetMatrixType(id);
                if (type != null)
                {
                    // Keeps the item's selection state and only redraws its name and lock overlay.
                    item.RefreshContent(type, true, item.selected);
                }
                break;
            }
        }
    }

    private void ConfirmSelected(UINewDeployTypeItem item)
    {
        // The previous item is cleared first so only one stays highlighted.
        if (null != selectedItem)
        {
            selectedItem.selected = false;
        }
        selectedItem = item;
        selectedItem.selected = true;
    }

    /// <summary>
    /// 发送选中事件
    /// </summary>
    /// <param name="id"></param>
    public void DispatchSelectedEvent (uint id)
    {
        if (SelectedEvent != null)
        {
            SelectedEvent(id, false);
        }
    }

    /// <summary>
    /// 设置是否显示
    /// </summary>
    /// <param name="value"></param>
    public void SetVisible  (bool value)
    {
        gameObject.SetActive(value);
        if (null != background)
        {
            background.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 获取是否显示
    /// </summary>
    /// <returns></returns>
    public bool GetVisible()
    {
        // activeSelf reads this object's own flag and ignores whether its parents are active.
        return gameObject.activeSelf;
    }
}
