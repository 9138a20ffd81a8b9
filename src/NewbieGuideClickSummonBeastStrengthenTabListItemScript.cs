/*
 * Picks the list item for Param[0] from the summon beast strengthen control and makes it the
 * highlighted click region. If no item comes back, Error is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastStrengthenTabListItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go =
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.GetNewbieGuideListItemGameObject(currentConf.Param[0]);
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickSummonBeastStrengthenTabListItemScript初始化失败，找不到Item对象");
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
