/*
 * Waits for a click on the arena start button. The button comes from hallArenaControl through the
 * UIHallManagerRegister singleton, becomes the click region and is highlighted before base
 * initialization.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickArenaStartScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject arenaStartObject = Singleton<UIHallManagerRegister>.GetInstance().hallArenaControl.GetArenaStartObject();
		if (null != arenaStartObject)
		{
			base.SetClickRegion(arenaStartObject);
			base.AddHighLightGameObject(arenaStartObject);
			base.Initialize();
		}
		else
		{
			// If the button is missing, only an error is reported.
			base.Error("NewbieGuideClickArenaStartScript初始化失败，找不到开始按钮");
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
