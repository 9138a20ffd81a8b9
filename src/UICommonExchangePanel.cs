using UnityEngine;

/// <summary>
/// A shared popup that picks how many to exchange with minus/plus buttons between a minimum and a
/// maximum, and reports confirm, cancel and each change of the number.
/// </summary>
public class UICommonExchangePanel : MonoBehaviour
{
    public delegate void VoidDelegate();

    public GameObject reduceButton;
    public GameObject addButton;
    public GameObject confirmButton;
    public GameObject cancelButton;
    public UILabel numLabel;

    public UICommonExchangePanel.VoidDelegate OnConfirmBtnClick;
    public UICommonExchangePanel.VoidDelegate OnCancelBtnClick;
    public UICommonExchangePanel.VoidDelegate OnNumChange;

    private int mMinNum;
    private int mMaxNum;
    private int mStep = 1;

    public int currentNum
    {
        get;
        private set;
    }

    private void Awake()
    {
        UIEventListener.Get(reduceButton).onClick = ReduceClickHandler;
        UIEventListener.Get(addButton).onClick = AddClickHandler;
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
    }

    /// <summary>
    /// Sets the range, the number shown (kept inside the range) and how much a tap changes it.
    /// </summary>
    public void RefreshControl(int minNum, int maxNum, int curNum, int step)
    {
        mMinNum = minNum;
        mMaxNum = maxNum < minNum ? minNum : maxNum;
        mStep = step;
        SetNum(curNum);
    }

    private void SetNum(int num)
    {
        currentNum = Mathf.Clamp(num, mMinNum, mMaxNum);
        numLabel.text = currentNum.ToString();
    }

    private void ReduceClickHandler(GameObject go)
    {
        ChangeNum(currentNum - mStep);
    }

    private void AddClickHandler(GameObject go)
    {
        ChangeNum(currentNum + mStep);
    }

    private void ChangeNum(int num)
    {
        int old = currentNum;
        SetNum(num);
        if (old != currentNum && OnNumChange != null)
        {
            OnNumChange();
        }
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if (OnConfirmBtnClick != null)
        {
            OnConfirmBtnClick();
        }
    }

    private void CancelClickHandler(GameObject go)
    {
        if (OnCancelBtnClick != null)
        {
            OnCancelBtnClick();
        }
    }
}
