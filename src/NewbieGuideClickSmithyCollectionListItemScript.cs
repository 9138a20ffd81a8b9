/*
 * Highlights a smithy collection list item, chosen by the step's first parameter cast to uint with
 * false as the second lookup argument, and makes it the click region; a null item reports an
 * error.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSmithyCollectionListItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideListItemGameObject = Singleton<UIHallManagerRegister>.GetInstance().smithyCollectionControl.GetNewbieGuideListItemGameObject((uint)base.currentConf.Param[0], false);
		if (null != newbieGuideListItemGameObject)
		{
			this.SetClickRegion(newbieGuideListItemGameObject);
			this.AddHighLightGameObject(newbieGuideListItemGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSmithyCollectionListItemScript初始化失败，找不到item对象");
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
