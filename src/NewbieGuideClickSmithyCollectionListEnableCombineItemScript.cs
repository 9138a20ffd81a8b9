/*
 * Highlights the smithy collection item returned for the guide as combinable and makes it the
 * click region; it reports an error when none is returned.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSmithyCollectionListEnableCombineItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideListEnableCombineItemGameObject = Singleton<UIHallManagerRegister>.GetInstance().smithyCollectionControl.GetNewbieGuideListEnableCombineItemGameObject();
		if (null != newbieGuideListEnableCombineItemGameObject)
		{
			// The list is scrolled to show the item before it becomes the click region and is
			// highlighted.
			Singleton<UIHallManagerRegister>.GetInstance().smithyCollectionControl.NewbieGuideScrollViewToShow(newbieGuideListEnableCombineItemGameObject);
			this.SetClickRegion(newbieGuideListEnableCombineItemGameObject);
			this.AddHighLightGameObject(newbieGuideListEnableCombineItemGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSmithyCollectionListEnableCombineItemClick初始化失败，找不到Item对象");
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
