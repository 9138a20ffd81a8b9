/*
 * Shows the outcome stored in SummonBeastManager.grabRes after a grab attempt and notifies
 * listeners when the view finishes or closes. Refresh picks the success or the fail sub-panel and
 * sets a flag. The next time the control is enabled, that flag fires GrabCompleteEvent once and is
 * then cleared. Disabling restores the wait tip and hides the close button, and closing returns to
 * the info and strengthen controls and raises CloseGrabEvent.
 */
using Assets.Scripts.Common;

//抢碎片结果面版
public class UISummonBeastGrabResult : UIBaseControl
{
    //成功面板
    public UISummonGrabSuccess successPanel;
    //失败面板
    public UISummonGrabFail failPanel;
    //是否刷新
    private bool isRefresh;

    /// <summary>
    /// 等待提示
    /// </summary>
    public UnityEngine.GameObject waitTip;

    //关闭按钮
    public UIEventListener closeBtn;

    public delegate void SummonGrabResultDelegate();

    public event SummonGrabResultDelegate GrabCompleteEvent;

    public delegate void SummonCloseGrabDelegate();

    public event SummonCloseGrabDelegate CloseGrabEvent;

    protected override void OnInitialize()
    {
        base.OnInitialize();
        closeBtn.onClick = OnHanleClose;
        // The close button starts hidden and changes only through SetCloseBtnVisible.
        SetCloseBtnVisible(false);
    }

    protected override void OnControlEnable()
    {
        if (isRefresh)
        {
            if (GrabCompleteEvent != null)
            {
                GrabCompleteEvent();
            }
            isRefresh = false;
        }
    }

    protected override void OnControlDisable()
    {
        // The wait tip is turned back on whenever the panel is disabled, and Refresh turns it off
        // again.
        waitTip.SetActive(true);
        SetCloseBtnVisible(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        waitTip.SetActive(false);
        SetCloseBtnVisible(false);
        isRefresh = true;
        PkgCS.CSDoRobSummonBeastChipRes grabResult = SummonBeastManager.GetInstance().grabRes;
        // With no stored result, the control turns itself off and neither sub-panel changes.
        if (SummonBeastManager.GetInstance().grabRes == null)
        {
            controlEnabled = false;
            return;
        }
        // Results 0 and 1 both use the success panel, which is told true or false; any other
        // value, such as 2 or -1, uses the fail panel.
        if (SummonBeastManager.GetInstance().grabRes.iRobResult == 0)//抢夺成功并且胜利
        {
            successPanel.gameObject.SetActive(true);
            failPanel.gameObject.SetActive(false);
            successPanel.Refresh(grabResult, true);
        }
        else if (SummonBeastManager.GetInstance().grabRes.iRobResult == 1)//抢夺成功并且失败
        {
            successPanel.gameObject.SetActive(true);
            failPanel.gameObject.SetActive(false);
            successPanel.Refresh(grabResult, false);
        }
        else//抢夺失败
        {
            successPanel.gameObject.SetActive(false);
            failPanel.gameObject.SetActive(true);
            failPanel.Refresh(grabResult);
        }
    }

    public void SetCloseBtnVisible(bool visible)
    {
        closeBtn.gameObject.SetActive(visible);
    }

    /// <summary>
    /// 抢碎片成功奖励
    /// </summary>
    public UnityEngine.GameObject GetNewbieGuideRewardGameObject(int index)
    {
        // Returns null when no success panel is assigned; the lookup by index is left to the
        // success panel.
        if (null != successPanel)
        {
            return successPanel.GetNewbieGuideRewardGameObject(index);
        }
        return null;
    }

    /// <summary>
    /// 返回
    /// </summary>
    public UnityEngine.GameObject GetNewbieGuideReturnGameObject()
    {
        if (null != successPanel)
        {
            return successPanel.GetNewbieGuideReturnGameObject();
        }
        return null;
    }

    /// <summary>
    /// 关闭面板的操作
    /// </summary>
    private void OnHanleClose(UnityEngine.GameObject go)
    {
        //隐藏当前面板
        controlEnabled = false;
        //显示请求点面板
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.controlEnabled = true;
        //碎片合成面板
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = true;
        //清空碎片抢夺请求数据
        MonoSingleton<SummonBeastManager>.GetInstance().UnRegisterROBSUMMONBEASTNotification();
        // The close event is raised only after the other controls are re-enabled and the
        // notification is unregistered.
        if (CloseGrabEvent!=null)
        {
            //激活事件
            CloseGrabEvent();
        }
    }
}
