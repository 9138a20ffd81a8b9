/*
 * Takes the reward button for Param[0] from the summon beast grab result control and makes it the
 * guide step's highlighted click region.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastFragmentGrabRewardScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject btn = Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.GetNewbieGuideRewardGameObject(currentConf.Param[0]);

        if (null != btn)
        {
            // The grab panel's isNewbieGuide flag is raised only when a reward button was found.
            // When none is found, the flag is left as it was and Error is called.
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.isNewbieGuide = true;
            SetClickRegion(btn);
            AddHighLightGameObject(btn, true);

            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickSummonBeastFragmentGrabRewardScript初始化失败，找不到按钮");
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
}
