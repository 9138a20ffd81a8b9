using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Highlights one tab of the summon beast info common control and makes it the guide step's click
/// region.
/// </summary>
public class NewbieGuideClickSummonBeastTabbarScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        // Param[0] is cast to uint to choose the tab. A null result goes to Error and base setup
        // is skipped.
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.GetNewbieGuideTabbarGameObject((uint)currentConf.Param[0]);
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickSummonBeastTabbarScript初始化失败，找不到选项卡");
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
