using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// A tutorial step, added to the guide's object by NewbieGuideScriptControl. Initialize finds what
/// the step points at (SetClickRegion, AddHighLightGameObject) and ends with base.Initialize, which
/// shows the guide: the screen lock, the modal layer with the arrow over the click region, the
/// special tip, the stopped game, and the click or press on the region caught for ClickHandler.
/// The IsDelegate* answers choose which of these the step wants. CompleteHandler takes it all
/// away (Clear) and, unless the step dispatches later itself, tells the control the step is done.
/// </summary>
public class NewbieGuideBaseScript : MonoBehaviour
{
    protected NewbieGuideScriptConf currentConf;
    protected bool isInitialize;
    protected string logTitle = string.Empty;

    /// <summary>The region's own click handler, passed the click by TransferClickEvent.</summary>
    protected UIEventListener.VoidDelegate clickDelegate;

    private NewbieGuideScriptControl mControl;
    private GameObject mClickRegion;
    private List<GameObject> mHighLightList = new List<GameObject>();
    private List<bool> mHighLightShowArrow = new List<bool>();
    private bool mShown;
    private bool mScreenLocked;
    private bool mCleared;
    private bool mCompleted;
    private bool mClickHooked;
    private bool mPressHooked;
    private UIEventListener.BoolDelegate mPressDelegate;
    private float mTimeScale = 1f;
    private bool mMultiTouchEnabled = true;

    /// <summary>The step's row.</summary>
    public NewbieGuideScriptConf conf
    {
        get { return currentConf; }
    }

    public bool isCompleted
    {
        get { return mCompleted; }
    }

    /// <summary>True once the step has found what it points at (base.Initialize ran).</summary>
    public bool initialized
    {
        get { return isInitialize; }
    }

    /// <summary>Starts the step for the control with its row.</summary>
    public void StartScript(NewbieGuideScriptControl control, NewbieGuideScriptConf scriptConf)
    {
        mControl = control;
        currentConf = scriptConf;
        logTitle = string.Format("[NewbieGuide {0} {1}]", scriptConf.dwID, (NewbieGuideScriptType)scriptConf.wType);
        Initialize();
    }

    /// <summary>Whether the control should give up on the step when it stays uninitialized.</summary>
    public bool CheckTimeOut()
    {
        return IsDelegateCheckTimeOut();
    }

    /// <summary>
    /// Completes the step when its row names this skip condition and it accepts the parameters.
    /// </summary>
    public bool TrySkip(NewbieGuideSkipConditionType type, uint[] param)
    {
        if (mCompleted || currentConf == null || currentConf.wSkipCondition != (ushort)type || !CheckPram(param))
        {
            return false;
        }
        ForceClear();
        DispatchCompleteEvent();
        return true;
    }

    /// <summary>Stops the step without completing it (the guide is given up or replaced).</summary>
    public void Stop()
    {
        OnPause();
        ForceClear();
        Clear();
        RemoveSceenLock();
        mCompleted = true;
    }

    /// <summary>
    /// Marks the step initialized and shows its guide, at once or, while a step it depends on is not
    /// done yet, from Update once they all are; a step that has already ended shows nothing.
    /// </summary>
    protected virtual void Initialize()
    {
        isInitialize = true;
        if (!mCleared && !mCompleted && DependsDone())
        {
            ShowGuide();
        }
    }

    /// <summary>Shows the guide of a step still waiting on the steps it depends on, once they are done.</summary>
    protected virtual void Update()
    {
        if (isInitialize && !mShown && !mCleared && !mCompleted && DependsDone())
        {
            ShowGuide();
        }
        // A screen that sets its own handler on the region after the step caught it (it opens for
        // the first time) is caught again, its handler getting the click after the step.
        if (mClickHooked && mClickRegion != null)
        {
            UIEventListener listener = UIEventListener.Get(mClickRegion);
            if (listener.onClick != (UIEventListener.VoidDelegate)OnRegionClick)
            {
                clickDelegate = listener.onClick;
                listener.onClick = OnRegionClick;
            }
        }
    }

    /// <summary>Whether every step of DependScriptIds is done.</summary>
    private bool DependsDone()
    {
        if (currentConf == null || currentConf.DependScriptIds == null)
        {
            return true;
        }
        for (int i = 0; i < currentConf.DependScriptIds.Length; i++)
        {
            uint id = currentConf.DependScriptIds[i];
            if (id != 0 && !MonoSingleton<NewbieGuideManager>.GetInstance().IsScriptComplete(id))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The object the player is to tap; its clicks come to ClickHandler when the step catches them.</summary>
    protected void SetClickRegion(GameObject go)
    {
        mClickRegion = go;
    }

    /// <summary>Lights the object up on the modal layer (with the arrow on it when showArrow).</summary>
    protected void AddHighLightGameObject(GameObject go, bool showArrow = true)
    {
        if (go == null)
        {
            return;
        }
        mHighLightList.Add(go);
        mHighLightShowArrow.Add(showArrow);
        if (mShown && IsDelegateModalControl())
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().modalControl.AddHighLight(go, showArrow && currentConf.bShowArrow != 0);
        }
    }

    private void ShowGuide()
    {
        mShown = true;
        UINewbieGuideManager ui = MonoSingleton<UINewbieGuideManager>.GetInstance();
        if (IsDelegateScreenLock())
        {
            AddScreenLock();
        }
        if (IsDelegateModalControl())
        {
            ui.modalControl.Show(mClickRegion, IsDelegateShowBlackBackground(), ModalDisableClick(), IsDelegateCameraMove());
            for (int i = 0; i < mHighLightList.Count; i++)
            {
                ui.modalControl.AddHighLight(mHighLightList[i], mHighLightShowArrow[i] && currentConf.bShowArrow != 0);
            }
        }
        if (currentConf.wSpecialTip != 0 && IsDelegateSpecialTip())
        {
            ui.specialTipControl.ShowTip(currentConf.wSpecialTip);
        }
        if (currentConf.bStopGame != 0)
        {
            mTimeScale = Time.timeScale;
            Time.timeScale = 0f;
        }
        if (IsDelegateDisableFinger())
        {
            mMultiTouchEnabled = Input.multiTouchEnabled;
            Input.multiTouchEnabled = false;
        }
        if (mClickRegion != null)
        {
            UIEventListener listener = UIEventListener.Get(mClickRegion);
            if (IsDelegateClickEvent())
            {
                clickDelegate = listener.onClick;
                listener.onClick = OnRegionClick;
                mClickHooked = true;
            }
            if (IsDelegatePressEvent())
            {
                mPressDelegate = listener.onPress;
                listener.onPress = OnRegionPress;
                mPressHooked = true;
            }
        }
    }

    private void OnRegionClick(GameObject go)
    {
        ClickHandler(go);
    }

    /// <summary>A press step passes the press on and counts the release as the click.</summary>
    private void OnRegionPress(GameObject go, bool pressed)
    {
        if (mPressDelegate != null)
        {
            mPressDelegate(go, pressed);
        }
        if (!pressed)
        {
            ClickHandler(go);
        }
    }

    /// <summary>A click on the region: the step completes, then the region's own handler gets it.</summary>
    protected virtual void ClickHandler(GameObject go)
    {
        CompleteHandler();
        TransferClickEvent(go);
    }

    /// <summary>Passes the click on to the region's own handler.</summary>
    protected virtual void TransferClickEvent(GameObject go)
    {
        if (clickDelegate != null)
        {
            clickDelegate(go);
        }
    }

    /// <summary>
    /// Takes the guide away and, when IsDelegateAutoDispatchCompleteEvent, reports the step done;
    /// otherwise the screen lock stays until the step reports it done itself.
    /// </summary>
    protected void CompleteHandler()
    {
        Clear();
        if (IsDelegateAutoDispatchCompleteEvent())
        {
            DispatchCompleteEvent();
        }
    }

    /// <summary>Takes the guide and its screen lock away and reports the step done to the control (once).</summary>
    protected void DispatchCompleteEvent()
    {
        if (mCompleted)
        {
            return;
        }
        Clear();
        RemoveSceenLock();
        mCompleted = true;
        if (mControl != null)
        {
            mControl.OnScriptComplete(this);
        }
    }

    /// <summary>Reports a step that cannot start; it stays uninitialized until the control gives it up.</summary>
    protected void Error(string msg)
    {
        ssLogger.LogError(logTitle + msg);
    }

    /// <summary>Covers the screen with the guide's transparent lock (once).</summary>
    protected void AddScreenLock()
    {
        if (!mScreenLocked)
        {
            mScreenLocked = true;
            MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
        }
    }

    /// <summary>Lifts the guide's screen lock, if it is on.</summary>
    protected void RemoveSceenLock()
    {
        if (mScreenLocked)
        {
            mScreenLocked = false;
            MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.UnlockScreen(false);
        }
    }

    /// <summary>
    /// Undoes what the guide showed, but for the screen lock: the caught click and press go back to
    /// the region, the modal layer and tip are hidden, the game and multi-touch run again. Runs once.
    /// </summary>
    protected virtual void Clear()
    {
        if (mCleared)
        {
            return;
        }
        mCleared = true;
        if (mClickRegion != null)
        {
            UIEventListener listener = mClickRegion.GetComponent<UIEventListener>();
            if (listener != null && mClickHooked)
            {
                listener.onClick = clickDelegate;
            }
            if (listener != null && mPressHooked)
            {
                listener.onPress = mPressDelegate;
            }
        }
        mClickHooked = false;
        mPressHooked = false;
        if (!mShown || !MonoSingleton<UINewbieGuideManager>.HasInstance())
        {
            return;
        }
        UINewbieGuideManager ui = MonoSingleton<UINewbieGuideManager>.GetInstance();
        if (IsDelegateModalControl())
        {
            ui.modalControl.Hide();
        }
        if (currentConf.wSpecialTip != 0 && IsDelegateSpecialTip())
        {
            ui.specialTipControl.controlEnabled = false;
        }
        if (currentConf.bStopGame != 0)
        {
            Time.timeScale = mTimeScale;
        }
        if (IsDelegateDisableFinger())
        {
            Input.multiTouchEnabled = mMultiTouchEnabled;
        }
    }

    /// <summary>Undoes the step's own subscriptions; steps call it before completing, the control when it stops them.</summary>
    protected virtual void ForceClear()
    {
    }

    /// <summary>The guide is given up while the step runs.</summary>
    protected virtual void OnPause()
    {
    }

    /// <summary>
    /// Whether a skip condition's parameters fit the step: none given always fit; otherwise each
    /// must equal the step's Param of the same place.
    /// </summary>
    protected virtual bool CheckPram(uint[] param)
    {
        if (param == null || param.Length == 0)
        {
            return true;
        }
        if (currentConf.Param == null || currentConf.Param.Length < param.Length)
        {
            return false;
        }
        for (int i = 0; i < param.Length; i++)
        {
            if (currentConf.Param[i] != param[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The click on the region is caught and goes to ClickHandler.</summary>
    protected virtual bool IsDelegateClickEvent()
    {
        return false;
    }

    /// <summary>The press on the region is caught; its release goes to ClickHandler.</summary>
    protected virtual bool IsDelegatePressEvent()
    {
        return false;
    }

    /// <summary>The modal layer (highlight and arrow) is shown.</summary>
    protected virtual bool IsDelegateModalControl()
    {
        return false;
    }

    /// <summary>The modal layer darkens the rest of the screen.</summary>
    protected virtual bool IsDelegateShowBlackBackground()
    {
        return true;
    }

    /// <summary>Taps on the modal layer outside the region are blocked.</summary>
    protected virtual bool ModalDisableClick()
    {
        return true;
    }

    /// <summary>The target moves with the camera, so the modal layer follows it every frame.</summary>
    protected virtual bool IsDelegateCameraMove()
    {
        return false;
    }

    /// <summary>The transparent screen lock covers the screen behind the guide.</summary>
    protected virtual bool IsDelegateScreenLock()
    {
        return true;
    }

    /// <summary>Multi-finger touches (camera pinch and the like) are off while the step runs.</summary>
    protected virtual bool IsDelegateDisableFinger()
    {
        return true;
    }

    /// <summary>The row's special tip is shown.</summary>
    protected virtual bool IsDelegateSpecialTip()
    {
        return true;
    }

    /// <summary>CompleteHandler reports the step done; false when the step reports it later itself.</summary>
    protected virtual bool IsDelegateAutoDispatchCompleteEvent()
    {
        return true;
    }

    /// <summary>The control gives the step up when it stays uninitialized too long.</summary>
    protected virtual bool IsDelegateCheckTimeOut()
    {
        return true;
    }
}
