/*
 * Guide step that highlights a dungeon area object picked by Param[0] and Param[1] and, for some
 * values of Param[0], waits for a follow-up event before completing. Initialize picks the event
 * from Param[0]: for 0 it is the welcome control or the dungeon map load, for 2 the trial detail
 * sync, and for 4 the world boss detail sync. ForceClear repeats the same choice to unsubscribe,
 * so the two must stay in step. While the step is active the back UI camera's event mask is zero,
 * and ResumeCamera writes it back. Completion for 0, 2 and 4 comes from LoadCompleteHandler; for
 * other values auto dispatch is used.
 */
using UnityEngine;

public class NewbieGuideClickAreaDungeonScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Holds the welcome check result taken in Initialize. ForceClear reads it to find which event
    /// was subscribed, so it must not change between the two calls.
    /// </summary>
    private bool mHasWelcomeFlag;

    public NewbieGuideClickAreaDungeonScript()
    {
    }

    protected override void Initialize()
    {
        GameObject areaGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaControl.GetAreaGameObject((uint) base.currentConf.Param[0], (uint) base.currentConf.Param[1]);
        if (null != areaGameObject)
        {
            if (((int) base.currentConf.Param[0]) == 0)
            {
                // Check is given the area id from Param[1]. When it returns false the step waits
                // for the welcome control's CompleteEvent; when it returns true it waits for the
                // hall's DungeonMapLoadCompleteEvent.
                this.mHasWelcomeFlag = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaWelcomeControl.Check((int) base.currentConf.Param[1]);
                if (!this.mHasWelcomeFlag)
                {
                    Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaWelcomeControl.CompleteEvent += new UIDungeonAreaWelcomeControl.WelcomeControlDelegate(this.LoadCompleteHandler);
                }
                else
                {
                    Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().DungeonMapLoadCompleteEvent += new UIHallManager.HallManagerDelegate(this.LoadCompleteHandler);
                }
            }
            else if (((int) base.currentConf.Param[0]) != 5)
            {
                if (((int) base.currentConf.Param[0]) == 2)
                {
                    Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().hallCommonControl.trialDetailPanel.SyncCompleteEvent += new UITrialDetailPanel.DetailDelegate(this.LoadCompleteHandler);
                }
                else if (((int) base.currentConf.Param[0]) == 4)
                {
                    Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().worldBossDetailControl.SyncCompleteEvent += new UIWorldBossDetailControl.WorldBossDetailDelegate(this.LoadCompleteHandler);
                }
            }
            base.SetClickRegion(areaGameObject);
            // The highlight flag passed here is false, unlike the true used by the other close and
            // click steps.
            base.AddHighLightGameObject(areaGameObject, false);
            // With a zero mask the back UI camera sends events to no layer while the step runs.
            // The previous mask is not saved.
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().backUICamera.GetComponent<UICamera>().eventReceiverMask = (LayerMask) 0;
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickAreaDungeonScript初始化失败，找不到相应的区域关卡");
        }
    }

    /// <summary>
    /// Shared handler for all four events. It unsubscribes and restores the camera through
    /// ForceClear before dispatching completion, so later firings of the same event no longer reach
    /// it.
    /// </summary>
    private void LoadCompleteHandler()
    {
        this.ForceClear();
        base.DispatchCompleteEvent();
    }

    private void ResumeCamera()
    {
        // Writes this fixed mask value back, whatever the camera had before the step began.
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().backUICamera.GetComponent<UICamera>().eventReceiverMask = (LayerMask) 0x80000;
    }

    protected override void ClickHandler(GameObject go)
    {
        // The camera is restored here only for the Param[0] values that complete automatically.
        // For 0, 2 and 4 it stays blocked until the awaited event triggers ForceClear.
        if (this.IsDelegateAutoDispatchCompleteEvent())
        {
            this.ResumeCamera();
        }
        base.CompleteHandler();
        // The click is forwarded to the dungeon area control only after CompleteHandler has run.
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaControl.ProcessObjClick(go);
    }

    /// <summary>
    /// Mirrors the branch structure of Initialize, using the same Param[0] and mHasWelcomeFlag, so
    /// that each handler is removed from the event it was added to.
    /// </summary>
    protected override void ForceClear()
    {
        if (((int) base.currentConf.Param[0]) == 0)
        {
            if (!this.mHasWelcomeFlag)
            {
                Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaWelcomeControl.CompleteEvent -= new UIDungeonAreaWelcomeControl.WelcomeControlDelegate(this.LoadCompleteHandler);
            }
            else
            {
                Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().DungeonMapLoadCompleteEvent -= new UIHallManager.HallManagerDelegate(this.LoadCompleteHandler);
            }
        }
        else if (((int) base.currentConf.Param[0]) != 5)
        {
            if (((int) base.currentConf.Param[0]) == 2)
            {
                Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().hallCommonControl.trialDetailPanel.SyncCompleteEvent -= new UITrialDetailPanel.DetailDelegate(this.LoadCompleteHandler);
            }
            else if (((int) base.currentConf.Param[0]) == 4)
            {
                Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().worldBossDetailControl.SyncCompleteEvent -= new UIWorldBossDetailControl.WorldBossDetailDelegate(this.LoadCompleteHandler);
            }
        }
        // The camera is restored for every Param[0] value, including the ones that subscribed to
        // nothing.
        this.ResumeCamera();
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        // Returns false for 0, 2 and 4 because LoadCompleteHandler dispatches completion for
        // those; for example, a Param[0] of 5 returns true.
        if ((((int) base.currentConf.Param[0]) == 0) || (((int) base.currentConf.Param[0]) == 2) || (((int) base.currentConf.Param[0]) == 4))
        {
            return false;
        }
        return true;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

    /// <summary>
    /// Both the black background and the screen lock are turned off for this step.
    /// </summary>
    protected override bool IsDelegateShowBlackBackground()
    {
        return false;
    }

    protected override bool IsDelegateScreenLock()
    {
        return false;
    }
}
