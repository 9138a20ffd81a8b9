/*
 * Highlights the smithy collection close object and makes it the click region; when the lookup
 * returns null, the step reports an error and base.Initialize is not reached.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSmithyCollectionTabbarCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideCloseGameObject = Singleton<UIHallManagerRegister>.GetInstance().smithyCollectionControl.GetNewbieGuideCloseGameObject();
		if (null != newbieGuideCloseGameObject)
		{
			this.SetClickRegion(newbieGuideCloseGameObject);
			this.AddHighLightGameObject(newbieGuideCloseGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSmithyCollectionTabbarCloseScript初始化失败，找不到关闭按钮");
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
