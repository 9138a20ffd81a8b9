/*
 * Highlights a skill study button, chosen by the step's first parameter, and waits for the leader
 * skill control's CompleteEvent. That handler unsubscribes and sets isComplete, and Update then
 * counts elapsed time before dispatching completion.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickSkillStudyScript : NewbieGuideBaseScript
{
	/// <summary>
	/// Same half second as the literal that Update compares against.
	/// </summary>
	private const float DELAY_TIME = 0.5f;

	/// <summary>
	/// Seconds summed from Time.deltaTime since isComplete became true.
	/// </summary>
	private float mCurrentTime;

	private bool isComplete;

	protected override void Initialize()
	{
		GameObject skillStudyGameObject = MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.GetNewbieGuideSkillStudyGameObject((uint)base.currentConf.Param[0]);
		if (null != skillStudyGameObject)
		{
			MonoSingleton<UIHallManager>.GetInstance().leaderSkillControl.CompleteEvent += new UIActorSkillNewControl.SkillDelegate(this.SkillCompleteHandler);
			this.SetClickRegion(skillStudyGameObject);
			this.AddHighLightGameObject(skillStudyGameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickSkillStudyScript初始化失败，找不学习按钮");
		}
	}

	protected override void Update()
	{
		if (this.isComplete)
		{
			this.mCurrentTime += Time.deltaTime;
			// At 60 frames per second deltaTime is about 0.0167, so the total passes 0.5 after
			// about 30 frames.
			if (this.mCurrentTime > 0.5f)
			{
				base.DispatchCompleteEvent();
			}
		}
	}

	private void SkillCompleteHandler()
	{
		this.ForceClear();
		this.isComplete = true;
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
