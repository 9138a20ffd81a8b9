/*
 * Makes the close button of the teammate collection control the guide step's click region and
 * highlight. If it is missing, Error is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickTeammateCollectionCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.GetNewbieGuideCloseGameObject();
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickTeammateCollectionCloseScript初始化失败，找不到关闭按钮");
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
