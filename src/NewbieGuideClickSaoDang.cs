/*
 * Highlights the first child of the first entry in the teammate item dungeon's normal list grid
 * and makes it the click region.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSaoDang : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		// A null mainControl ends the step's setup without an error.
		if (null == MonoSingleton<UIHallManager>.GetInstance().mainControl)
		{
			return;
		}
		// Both levels are tested with Unity's object-to-bool conversion, which is false for null
		// or destroyed objects; if either test fails, nothing is set up and no error is reported.
		if(MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.ItemDungeonInfo.normalList.grid.transform.GetChild(0) && MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.ItemDungeonInfo.normalList.grid.transform.GetChild(0).gameObject.transform.GetChild(0))
		{
			GameObject gameObject = MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.ItemDungeonInfo.normalList.grid.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
			if (null != gameObject)
			{
				this.SetClickRegion(gameObject);
				this.AddHighLightGameObject(gameObject, true);
				base.Initialize();
			}
			else
			{
				this.Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
			}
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
