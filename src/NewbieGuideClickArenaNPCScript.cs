/*
 * Waits for a click on the arena NPC from UIHallManager's hallArenaControl. The NPC becomes the
 * click region and is highlighted before base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickArenaNPCScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideNPCGameObject = MonoSingleton<UIHallManager>.GetInstance().hallArenaControl.GetNewbieGuideNPCGameObject();
		if (null != newbieGuideNPCGameObject)
		{
			base.SetClickRegion(newbieGuideNPCGameObject);
			base.AddHighLightGameObject(newbieGuideNPCGameObject);
			base.Initialize();
		}
		else
		{
			// With no NPC, only base.Error runs and the step is never initialized.
			base.Error("NewbieGuideClickArenaNPCScript初始化失败，找不到NPC");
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
