/*
 * Guide step that points at an arena NPC in the hall scene chosen by Param[0] and Param[1],
 * polling each frame until the scene returns it. The current arena instance's
 * IsHideArenaPlayerMesh result decides the behaviour. When it is true, base click handling is used
 * along with the black background and screen lock. When it is false, the click completes the step
 * and opens the challenge target info for Param[1].
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickArenaNPCScript : NewbieGuideBaseScript
{
    public NewbieGuideClickArenaNPCScript()
    {
    }

    protected override void Initialize()
    {
    }

    protected override void Update()
    {
        if (!base.isInitialize)
        {
            GameObject newbieGuideArenaNpcGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().hallScene.GetNewbieGuideArenaNpcGameObject((uint) base.currentConf.Param[0], (uint) base.currentConf.Param[1]);
            if (null != newbieGuideArenaNpcGameObject)
            {
                // This result is passed as the highlight flag, so the same condition also drives
                // the background, the screen lock and the click path.
                bool show = Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().IsHideArenaPlayerMesh();
                base.SetClickRegion(newbieGuideArenaNpcGameObject);
                base.AddHighLightGameObject(newbieGuideArenaNpcGameObject, show);
                base.Initialize();
            }
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        if (Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().IsHideArenaPlayerMesh())
        {
            base.ClickHandler(go);
        }
        else
        {
            // Completion is signalled before the challenge info opens, and the base click handler
            // is not called on this path.
            base.CompleteHandler();
            Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().hallScene.ShowChallengeTargetInfo((int) base.currentConf.Param[1]);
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

    protected override bool IsDelegateShowBlackBackground()
    {
        return Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().IsHideArenaPlayerMesh();
    }

    protected override bool IsDelegateScreenLock()
    {
        return Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().IsHideArenaPlayerMesh();
    }
}
