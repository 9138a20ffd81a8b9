/*
 * Guides a tap on a gank target in battle. Initialize finds the target by Param[0], disables its
 * capsule collider and every collider under each player, and highlights it. The step ends in one
 * of two ways: ClickHandler re-enables those colliders, completes the step and selects the
 * target's Actor; or Update sees the gank state end while bStopGame is 0, and ForceClear restores
 * the colliders on that path.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickGankTargetScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Kept so ForceClear can re-enable the target's capsule collider, since ForceClear receives no
    /// GameObject argument.
    /// </summary>
    private GameObject mGankTarget;

	protected override void Initialize()
	{
        GameObject go = MonoSingleton<BattleManager>.GetInstance().GetNewbieGuideGankGameObject((uint)currentConf.Param[0]);
        mGankTarget = go;

        if (null != go)
        {
            // The target's capsule collider is switched off while the guide runs and switched back
            // on in ClickHandler or ForceClear.
            CapsuleCollider capsule = go.GetComponentInChildren<CapsuleCollider>();
            if(null != capsule)
            {
                capsule.enabled = false;
            }

            SetClickRegion(go);
            AddHighLightGameObject(go, false);
            ChangePlayerBoxColliderEnable(false);
            base.Initialize();

            // When Param[1] is 1, the tap is simulated right after setup, so the target is
            // selected without waiting for the player.
            if (1 == currentConf.Param[1])
            {
                ClickHandler(go);
            }
        }
        else
        {
            Error("NewbieGuideClickGankTargetScript初始化失败，找不到对象");
        }
    }

    protected override void Update()
    {
        // When bStopGame is nonzero, this check never fires and Update leaves the step running.
        if (currentConf.bStopGame == 0 && !MonoSingleton<BattleGankManager>.GetInstance().IsGankState)
        {
            ForceClear();
            CompleteHandler();
        }
    }

    private void ChangePlayerBoxColliderEnable(bool value)
    {
        ListView<Actor> players = MonoSingleton<BattleManager>.GetInstance().Players;
        if (null == players)
        {
            return;
        }

        for (int i = 0, imax = players.Count; i < imax; ++i)
        {
            ChangePlayerBoxColliderEnable(players[i].gameObject, value);
        }
    }

    private void ChangePlayerBoxColliderEnable(GameObject go, bool value)
    {
        // With true as the argument, colliders on inactive children are included too. Restoring
        // therefore sets each collider found to enabled, whatever its state was before the guide
        // began.
        Collider[] boxs = go.GetComponentsInChildren<Collider>(true);
        if (null == boxs)
        {
            return;
        }

        for (int i = 0, imax = boxs.Length; i < imax; ++i)
        {
            boxs[i].enabled = value;
        }
    }

    protected override void ForceClear()
    {
        ChangePlayerBoxColliderEnable(true);
        if (null != mGankTarget)
        {
            CapsuleCollider capsule = mGankTarget.GetComponentInChildren<CapsuleCollider>();
            if (null != capsule)
            {
                capsule.enabled = true;
            }
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        ChangePlayerBoxColliderEnable(true);
        this.CompleteHandler();
        CapsuleCollider capsule = go.GetComponentInChildren<CapsuleCollider>();
        if (null != capsule)
        {
            capsule.enabled = true;
        }

        MonoSingleton<BattleManager>.GetInstance().SelectActor(go.GetComponent<Actor>(), true);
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
        return false;
    }

    protected override bool IsDelegateScreenLock()
    {
        return false;
    }

    protected override bool IsDelegateCameraMove()
    {
        return true;
    }
}
