/*
 * One entry in the new formation-type list. RefreshContent copies the matrix type's id, writes its
 * name into every label, shows the lock overlay when the type is locked and applies the selected
 * flag. The selected property keeps the selected and unselected visuals opposite each other.
 */
using UnityEngine;

using PkgData;

using Deploy;

/// <summary>
/// 布阵列表控件
/// </summary>
public class UINewDeployTypeItem : MonoBehaviour
{
    /// <summary>
    /// 点击事件监听
    /// </summary>
    public UIEventListener clickListener;

    /// <summary>
    /// 未解锁状态
    /// </summary>
    public GameObject lockState;

    /// <summary>
    /// 选中状态
    /// </summary>
    public GameObject selectedState;

    /// <summary>
    /// 未选中状态
    /// </summary>
    public GameObject unSelectedState;

    /// <summary>
    /// 是否选中
    /// </summary>
    private bool mSelected;

    public UILabel[] label;

    /// <summary>
    /// 布阵类型
    /// </summary>
    public uint id { get; private set; }

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool isUnlock;

    /// <summary>
    /// 刷新布阵内容
    /// </summary>
    /// <param name="matrixType">布阵类型</param>
    /// <param name="isUnlock">是否解锁</param>
    /// <param name="selected">是否选中</param>
    public void RefreshContent(MatrixType matrixType, bool isUnlock, bool selected)
    {
        // UINewDeployTypeList compares this id when matching clicks, selection and unlocks.
        id = matrixType.dwID;
        if (label != null)
        {
            for (int i = 0; i < label.Length; i++)
            {
                if (null != label[i])
                {
                    label[i].text = StringHelper.BytesToString(matrixType.szName);
                }
            }
        }

        if (null != lockState)
        {
            lockState.SetActive(!isUnlock);
        }

        // This goes through the property so the visuals change along with mSelected.
        this.selected = selected;
    }

    public bool selected
    {
        get
        {
            return mSelected;
        }
        set
        {
            // Each null state object is skipped, so an item may lack either visual.
            mSelected = value;
            if (null != selectedState)
            {
                selectedState.SetActive(value);
            }
            if (null != unSelectedState)
            {
                unSelectedState.SetActive(!value);
            }
        }
    }
}
