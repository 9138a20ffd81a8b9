/*
 * Makes the fight button from the hall common control the guide step's click region and highlight.
 * If the button is not found, Error is called and base setup is skipped.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickStartFightScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().hallCommonControl.GetFightButton();
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickStartFightScript初始化失败,找不到开战按钮");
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
