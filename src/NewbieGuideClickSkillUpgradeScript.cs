/*
 * Highlights a skill upgrade button, chosen by the step's first parameter cast to uint, and ends
 * the step when the leader skill control raises CompleteEvent rather than on the click.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSkillUpgradeScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject skillUpgradeGameObject = MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.GetNewbieGuideSkillUpgradeGameObject((uint)base.currentConf.Param[0]);
		if (null != skillUpgradeGameObject)
		{
			MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.CompleteEvent += new UIActorSkillNewControl.SkillDelegate(this.SkillCompleteHandler);
			this.SetClickRegion(skillUpgradeGameObject);
			this.AddHighLightGameObject(skillUpgradeGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSkillUpgradeScript初始化失败，找不到升级按钮");
		}
	}

	/// <summary>
	/// Removes the subscription via ForceClear first, so a further CompleteEvent cannot dispatch
	/// completion again. It then dispatches directly, since IsDelegateAutoDispatchCompleteEvent
	/// returns false below.
	/// </summary>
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
