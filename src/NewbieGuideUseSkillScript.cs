/*
 * Points the player at one skill button in battle, which the battle UI picks from Param[0],
 * Param[1] and Param[2]. The button becomes the click region and highlight, and Error is called if
 * none comes back. With bStopGame nonzero, the base class runs the step with the screen locked.
 * With it zero, Initialize also keeps the button's UIBattleSkillItem so Update can show tips only
 * while that skill accepts guide clicks, and a nonzero Param[3] adds an end-of-battle exit.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideUseSkillScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Seconds counted only after the battle is won, measured against Param[3].
    /// </summary>
    private float mCurrentTime = 0;
    /// <summary>
    /// Stays null when bStopGame is nonzero or the button has no UIBattleSkillItem. Either way, the
    /// show/hide logic in Update is skipped.
    /// </summary>
    private UIBattleSkillItem skillItem;
    private bool isComplete = false;

    public NewbieGuideUseSkillScript()
    {
    }

    protected override void Initialize()
    {
        GameObject skillObj = null;

        if (MonoSingleton<UIBattleManager>.HasInstance())
        {
            skillObj = MonoSingleton<UIBattleManager>.GetInstance().mainControl.GetNewbieGuideSkillGameObject(currentConf.Param[0], currentConf.Param[1], currentConf.Param[2]);
        }

        if (null != skillObj)
        {
            // The item is needed only by the per-frame visibility check, which runs only when
            // bStopGame is zero.
            if (currentConf.bStopGame == 0)
            {
                skillItem = skillObj.GetComponent<UIBattleSkillItem>();
            }


            SetClickRegion(skillObj);
            AddHighLightGameObject(skillObj, true);

            base.Initialize();
        }
		else
		{
			Error("NewbieGuideUseSkillScript初始化失败，找不到技能按钮");
		}
    }

    protected override void Update()
    {
        if (currentConf.bStopGame == 0)
        {
            // A Param[3] of zero skips every exit check in this block.
            if (currentConf.Param[3] != 0)
            {
                // Missing managers end the step at once instead of being dereferenced.
                if (!MonoSingleton<BattleManager>.HasInstance() || !MonoSingleton<DungeonMgr>.HasInstance())
                {
                    CompleteHandler();
                    return;
                }

                if (MonoSingleton<BattleManager>.GetInstance().BattleResult == BattleManager.EBattleResult.WIN)
                {
                    mCurrentTime += Time.deltaTime;
                }

                // Exits when one of these holds: the post-victory time reaches Param[3],
                // DungeonMgr reports isFinish, a FAILED or ESCAPE result follows the last round,
                // or a cut scene plays. For example, with Param[3]=2 and WIN set, completion comes
                // on the first frame where summed deltaTime reaches 2 s. The DUNGEON_SUCCESS
                // trigger is then checked with the current dungeon's id.
                if (mCurrentTime >= currentConf.Param[3] ||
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

            if (null != skillItem)
            {
                // Tips show only when three things hold: the skill item allows the guide click,
                // BattleState is the top root state, and the user has not paused. Otherwise they
                // are hidden that frame.
                if (skillItem.GetNewbieGuideClickEnable() 
                    && MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "BattleState" 
                    && !MonoSingleton<BattleManager>.GetInstance().isUserPause)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }
    }

    /// <summary>
    /// Both helpers touch the special tip only when wSpecialTip is set and the modal control only
    /// when bShowArrow is set. This class always returns true from IsDelegateModalControl.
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
    /// These three overrides follow bStopGame: zero gives false and any other value gives true.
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
