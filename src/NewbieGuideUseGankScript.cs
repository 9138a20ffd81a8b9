/*
 * Highlights the battle's gank button and waits for the player to use it. Initialize fetches the
 * button from the battle UI, sets it as click region and highlight, and calls Error if it is
 * missing. With bStopGame nonzero, the base class handles the click with the screen locked. With
 * bStopGame zero, the game keeps running: clicks go through TransferClickEvent, Update shows or
 * hides the tips as the battle state changes, and the step ends when gank state begins or the
 * battle is ending.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideUseGankScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Seconds summed only while the battle result is WIN, compared with Param[0].
    /// </summary>
    private float mCurrentTime = 0;

    public NewbieGuideUseGankScript()
    {
    }

    protected override void Initialize()
    {
        GameObject skillObj = null;

        if (MonoSingleton<UIBattleManager>.HasInstance())
        {
            skillObj = MonoSingleton<UIBattleManager>.GetInstance().mainControl.GetGankButton();
        }

        if (null != skillObj)
        {
            SetClickRegion(skillObj);
            AddHighLightGameObject(skillObj, true);

            base.Initialize();
        }
		else
		{
			Error("NewbieGuideUseGankScript初始化失败，找不到集火按钮");
		}
    }

    protected override void Update()
    {
        if (currentConf.bStopGame == 0)
        {
            // A nonzero Param[0] is a timeout in seconds after victory. Zero skips every exit
            // check in this block.
            if (currentConf.Param[0] != 0)
            {
                // Completes rather than dereference a missing manager.
                if (!MonoSingleton<BattleManager>.HasInstance() || !MonoSingleton<DungeonMgr>.HasInstance())
                {
                    CompleteHandler();
                    return;
                }

                if (MonoSingleton<BattleManager>.GetInstance().BattleResult == BattleManager.EBattleResult.WIN)
                {
                    mCurrentTime += Time.deltaTime;
                }

                // Ends the step when one of these holds: the post-victory timer reaches Param[0],
                // the dungeon is finished, a FAILED or ESCAPE result comes after the last round,
                // or a cut scene is playing. For example, with Param[0]=3 and WIN set, it ends on
                // the frame where summed deltaTime reaches 3 s. The DUNGEON_SUCCESS trigger is
                // checked after completion, with the current dungeon id.
                if (mCurrentTime >= currentConf.Param[0] ||
                    MonoSingleton<DungeonMgr>.GetInstance().isFinish ||
                    ((MonoSingleton<BattleManager>.GetInstance().BattleResult == BattleManager.EBattleResult.FAILED ||
                      MonoSingleton<BattleManager>.GetInstance().BattleResult == BattleManager.EBattleResult.ESCAPE) &&
                     MonoSingleton<DungeonMgr>.GetInstance().IsPassLastRound()) ||
                    DunWPBehavior.IsPlayingCutScence)
                {
                    CompleteHandler();
                    MonoSingleton<NewbieGuideManager>.GetInstance().CheckTriggerTime(NewbieGuideTriggerTimeType.DUNGEON_SUCCESS,
                        new uint[] {(uint) MonoSingleton<DungeonMgr>.GetInstance().CurDungeon.DungeonID});
                    return;
                }
            }

            // Tips are visible only while BattleState is the top root state and the user has not
            // paused. They are re-evaluated every frame.
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "BattleState" && !MonoSingleton<BattleManager>.GetInstance().isUserPause)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        // This runs in the same frame as the visibility check. As soon as BattleGankManager
        // reports gank state, the step completes.
        if (currentConf.bStopGame == 0)
        {
            if (MonoSingleton<BattleGankManager>.GetInstance().IsGankState)
            {
                CompleteHandler();
            }
        }
    }

    /// <summary>
    /// With bStopGame zero, the click is forwarded through TransferClickEvent. Otherwise the base
    /// class handles it.
    /// </summary>
    protected override void ClickHandler(GameObject go)
    {
        if (currentConf.bStopGame == 0)
        {
            TransferClickEvent(go);
        }
        else
        {
            base.ClickHandler(go);
        }
    }

    /// <summary>
    /// Hide and Show affect only what this step configured: the special tip when wSpecialTip is
    /// nonzero, and the modal control when bShowArrow is nonzero. IsDelegateModalControl returns
    /// true in this class.
    /// </summary>
    void Hide()
    {
        if (currentConf.wSpecialTip != 0 && IsDelegateSpecialTip())
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().specialTipControl.controlEnabled = false;
        }

        if (currentConf.bShowArrow != 0 && IsDelegateModalControl())
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().modalControl.controlEnabled = false;
        }
    }

    void Show()
    {
        if (currentConf.wSpecialTip != 0 && IsDelegateSpecialTip())
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().specialTipControl.controlEnabled = true;
        }

        if (currentConf.bShowArrow != 0 && IsDelegateModalControl())
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().modalControl.controlEnabled = true;
        }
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
    /// This override and the two after it return true only when bStopGame is nonzero, tying screen
    /// lock, finger disabling and modal click blocking to that flag.
    /// </summary>
    protected override bool IsDelegateScreenLock()
    {
        if (currentConf.bStopGame == 0)
        {
            return false;
        }

        return true;
    }

    protected override bool IsDelegateDisableFinger()
    {
        if (currentConf.bStopGame == 0)
        {
            return false;
        }

        return true;
    }

    protected override bool ModalDisableClick()
    {
        if (currentConf.bStopGame == 0)
        {
            return false;
        }

        return true;
    }
}
