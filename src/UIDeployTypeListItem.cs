/*
 * One row in a formation-type list. RefreshContent stores the type, shows its name from
 * DeployStateManager and sets the lock look. A click on an unlocked row asks DeployModifer to
 * switch the current formation type, and UpdateSel then picks the selected or normal background.
 */
using UnityEngine;
using Assets.Scripts.Common;

using Deploy;

/// <summary>
/// 布阵列表控件
/// </summary>
public class UIDeployTypeListItem : MonoBehaviour
{
    public GameObject clickBtn;
    /// <summary>
    /// 布阵名称
    /// </summary>
    public UILabel labelDeployName;

    public GameObject BG;
    public GameObject selBG;
    public GameObject lockBG;
    /// <summary>
    /// 布阵类型
    /// </summary>
    uint mDeployType;

    /// <summary>
    /// 记录当前是否加锁
    /// </summary>
    public bool mLocked = true;
    void Start()
    {
        UIEventListener.Get(clickBtn).onClick = ClickHandler;
    }
    /// <summary>
    /// 刷新布阵内容
    /// </summary>
    /// <param name="type">布阵类型</param>
    /// <param name="locked">是否加锁</param>
    public void RefreshContent(uint type, bool locked)
    {
        mDeployType = type;
        string name = DeployStateManager.GetInstance().GetDeployName(type);
        labelDeployName.text = name;
        mLocked = locked;

        // Locked rows hide the click target, so ClickHandler can only fire for unlocked types.
        clickBtn.SetActive(!mLocked);
        BG.SetActive(false);
        selBG.SetActive(false);
        lockBG.SetActive(false);

        if (mLocked)
        {
            lockBG.SetActive(true);
        }   
    }

    private void ClickHandler(GameObject go)
    {
        DeployModifer.Instance.ChangeCurrentDeployType(mDeployType);
    }

    public void UpdateSel(uint selType)
    {
        // Locked rows keep only lockBG. Because RefreshContent clears BG and selBG, an unlocked
        // row shows no background until UpdateSel runs.
        if (mLocked)
            return;
        
        if (selType == mDeployType)
        {
            selBG.SetActive(true);
            BG.SetActive(false);
        }
        else
        {
            selBG.SetActive(false);
            BG.SetActive(true);
        }
    }
}
