/*
 * Guide step that targets the trial start button from hallCommonControl, setting it as the click
 * region and highlighting it before the base initialization runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickTrialFightScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject confirmGameObject = MonoSingleton<UIHallManager>.GetInstance().hallCommonControl.GetNewbieGuideTrialStartButton();

        // When no button is returned, Initialize returns without calling base.Initialize or Error.
        if (null != confirmGameObject)
        {
            SetClickRegion(confirmGameObject);
            AddHighLightGameObject(confirmGameObject, true);
            base.Initialize();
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
