/*
 * Waits for a click on the chapter dungeon entry from hallDungeonControl. The entry becomes the
 * click region and is highlighted, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickChapterDungeonScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject chapterDungeonGameObject = Singleton<UIHallManagerRegister>.GetInstance().hallDungeonControl.GetChapterDungeonGameObject();
		if (null != chapterDungeonGameObject)
		{
			base.SetClickRegion(chapterDungeonGameObject);
			base.AddHighLightGameObject(chapterDungeonGameObject);
			base.Initialize();
		}
		else
		{
			// With no entry found, only base.Error runs.
			base.Error("NewbieGuideClickChapterDungeonScript初始化失败，找不到章节副本入口");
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
