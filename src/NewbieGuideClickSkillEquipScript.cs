/*
 * Highlights the skill equip object of the leader skill control as the click region and completes
 * the step on that control's CompleteEvent, not on the click. SkillCompleteHandler unsubscribes
 * through ForceClear before calling DispatchCompleteEvent, while
 * IsDelegateAutoDispatchCompleteEvent returns false.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSkillEquipScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject skillEquipGameObject = MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.GetNewbieGuideSkillEquipGameObject();
		if (null != skillEquipGameObject)
		{
			// Subscribed only when the object exists; removing a delegate that was never added is
			// a no-op, so ForceClear is harmless otherwise.
			MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.CompleteEvent += new UIActorSkillNewControl.SkillDelegate(this.SkillCompleteHandler);
			this.SetClickRegion(skillEquipGameObject);
			this.AddHighLightGameObject(skillEquipGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSkillUpgradeScript初始化失败，找不到升级按钮");
		}
	}

	private void SkillCompleteHandler()
	{
		this.ForceClear();
		base.DispatchCompleteEvent();
	}

	protected override void ForceClear()
	{
		MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.CompleteEvent -= new UIActorSkillNewControl.SkillDelegate(this.SkillCompleteHandler);
	}

	protected override bool IsDelegateAutoDispatchCompleteEvent()
	{
		return false;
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
