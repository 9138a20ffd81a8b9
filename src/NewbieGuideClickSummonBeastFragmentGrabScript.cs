/*
 * Takes the rob item for Param[0] from the summon beast strengthen control and marks the grab
 * panel as being in the guide. It then sets the item as click region and highlight before base
 * setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastFragmentGrabScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.GetNewbieGuideRobItem(currentConf.Param[0]);
        
		// A null item leaves the grab panel flag untouched and calls Error.
		if (null != go)
        {
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.isNewbieGuide = true;
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickSummonBeastFragmentGrabScript初始化失败，找不到按钮");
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
