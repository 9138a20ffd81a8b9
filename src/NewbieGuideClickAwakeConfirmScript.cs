/*
 * Waits for a click on the awake button from leaderInfoTabControl. The button becomes the click
 * region and is highlighted, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickAwakeConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject awakeBtnGameObject = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.GetAwakeBtnGameObject();
		if (null != awakeBtnGameObject)
		{
			base.SetClickRegion(awakeBtnGameObject);
			base.AddHighLightGameObject(awakeBtnGameObject);
			base.Initialize();
		}
		else
		{
			// Without the button, base.Initialize is skipped and the step only reports an error.
			base.Error("NewbieGuideClickAwakeConfirmScript初始化失败，找不到觉醒按钮");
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
