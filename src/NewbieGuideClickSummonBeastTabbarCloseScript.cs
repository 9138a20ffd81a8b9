using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Makes the close button of the summon beast info tab control the guide step's click region and
/// highlight. If it is missing, Error is called.
/// </summary>
public class NewbieGuideClickSummonBeastTabbarCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoTabControl.GetNewbieGuideCloseGameObject();
        
		if (null != go)
        {
			SetClickRegion(go);
			AddHighLightGameObject(go, true);
			
			base.Initialize();
		}
        
		else
        {
			Error("NewbieGuideClickSummonBeastTabbarCloseScript初始化失败,找不到关闭按钮");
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
