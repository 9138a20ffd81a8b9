/*
 * Highlights the battle evaluation control's againBtn and makes it the click region; the button is
 * read as a field rather than through a lookup method, and a null field reports an error.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickRestartFightScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject againBtn = MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.againBtn;
		if (null != againBtn)
		{
			this.SetClickRegion(againBtn);
			this.AddHighLightGameObject(againBtn, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickRestartFightScript初始化失败，找不到继续按钮");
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
