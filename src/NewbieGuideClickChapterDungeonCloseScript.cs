/*
 * Waits for a click on the dungeon panel close button from hallDungeonControl. The button becomes
 * the click region and is highlighted, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickChapterDungeonCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject dungeonCloseObject = Singleton<UIHallManagerRegister>.GetInstance().hallDungeonControl.GetDungeonCloseObject();
		if (null != dungeonCloseObject)
		{
			base.SetClickRegion(dungeonCloseObject);
			base.AddHighLightGameObject(dungeonCloseObject);
			base.Initialize();
		}
		else
		{
			// A missing close button ends the step in an error instead of initialization.
			base.Error("NewbieGuideClickChapterDungeonCloseScript初始化失败，找不到关闭副本面板按钮");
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
