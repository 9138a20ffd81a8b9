/*
 * Guide step that polls each frame for the arena evaluation panel's continue button. It highlights
 * the button and sets the click region only once the button exists and is active.
 */
using UnityEngine;

public class NewbieGuideClickArenaEndConfirmScript : NewbieGuideBaseScript
{
    public NewbieGuideClickArenaEndConfirmScript()
    {
    }

    /// <summary>
    /// Left empty because setup has to wait in Update until the button becomes active.
    /// </summary>
    protected override void Initialize()
    {
    }

    protected override void Update()
    {
        if (!base.isInitialize)
        {
            GameObject continueButton = Assets.Scripts.Common.MonoSingleton<UIBattleManager>.GetInstance().arenaEvaluationControl.evaluationPanel.continueButton;
            if (null != continueButton)
            {
                // An inactive button leaves the step uninitialized, and the check repeats on the
                // next frame.
                if (!continueButton.activeSelf)
                {
                    return;
                }
                base.SetClickRegion(continueButton);
                base.AddHighLightGameObject(continueButton, true);
                base.Initialize();
            }
        }
    }

    /// <summary>
    /// Returns false, so the open-ended polling wait above is not cut off by the base timeout
    /// check.
    /// </summary>
    protected override bool IsDelegateCheckTimeOut()
    {
        return false;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
