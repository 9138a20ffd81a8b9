/*
 * Highlights a leader skill slot, chosen by the step's first parameter cast to uint, and makes it
 * the click region; without the slot it reports an error and skips base.Initialize.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSkillSlotItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject skillSlotGameObject = MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.GetNewbieGuideSkillSlotGameObject((uint)base.currentConf.Param[0]);
		if (null != skillSlotGameObject)
		{
			this.SetClickRegion(skillSlotGameObject);
			this.AddHighLightGameObject(skillSlotGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSkillSlotItemScript初始化失败，找不技能槽位");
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
