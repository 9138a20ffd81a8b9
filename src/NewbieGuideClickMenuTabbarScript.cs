/*
 * Highlights one ext menu tab of the hall main control, picked by the step's first parameter cast
 * to int, and makes it the click region; a null lookup reports an error and skips base.Initialize.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickMenuTabbarScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject extMenuGameObject = MonoSingleton<UIHallManager>.GetInstance().mainControl.GetExtMenuGameObject((int)base.currentConf.Param[0]);
		if (null != extMenuGameObject)
		{
			this.SetClickRegion(extMenuGameObject);
			this.AddHighLightGameObject(extMenuGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickLeaderTabbarScript初始化失败,找不到切页按钮");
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
