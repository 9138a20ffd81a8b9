/*
 * Controls one character's dancing and coin reward effect on the family map. Init stores the role
 * id and registers RewardEffectAct with the scheduler. It then passes the dancing flag to
 * SetDancing, which switches the BaseMovement state and shows or hides weapons. While the
 * component is enabled, it listens to the FamilyMapManager cached in Awake: dance events for its
 * own role toggle dancing, and the reward event plays the coin effect for the leader's own
 * character. Unity calls Awake before OnEnable, so the manager is cached before the events are
 * subscribed.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using AGE;

public class BaseDance : MonoBehaviour
{
    private BaseMovement _moveControl;
    protected ulong _roleId;
    public string rewardPrefabPath = "Prefabs/Effects_new/N_baoxiang_glow_shan";
    private Animation anim;
    private Avatar avatar;
    private GameObject rewardEffectGO;
    private int rewardPrefabId;

    /// <summary>
    /// Base interval in seconds passed to the scheduler; Init raises it for characters other than
    /// the leader.
    /// </summary>
    private float effectInterverTime = 8;

    private AGE.Action coinAct;

    protected FamilyMapManager familyMapManager;
    protected bool bDance;

    public void Init(ulong aroleId, bool bDancing, BaseMovement moveControl)
    {
        _roleId = aroleId;

        // For characters other than the leader, Range(1, 10) on ints excludes 10 and adds 1 to 9
        // seconds, so their interval is 9 to 17 seconds and coin effects do not all fire together.
        // The leader keeps 8.
        if (_roleId != LeaderCharacterManager.GetInstance().LeaderCharacter.code)
        {
            int randomTime = UnityEngine.Random.Range(1, 10);
            effectInterverTime += randomTime;
        }

        // OnDestroy removes the timer through the same RewardEffectAct delegate.
        Scheduler.GetInstance().AddTimer(effectInterverTime, true, RewardEffectAct);
        _moveControl = moveControl;
        // Must come after _moveControl is set, because SetDancing passes the new state on to it.
        SetDancing(bDancing);
    }

    private void Awake()
    {
        anim = GetComponentInChildren<Animation>();
        avatar = GetComponentInChildren<Avatar>();
        familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();
    }

    protected virtual void OnEnable()
    {
        if (familyMapManager != null)
        {
            // Each subscription here is undone in OnDisable, so an inactive character ignores
            // dance and reward events.
            familyMapManager.PlayerDanceEvent += OnPlayerDance;
            familyMapManager.PlayerRewardCoinActionEvent += SelfRewardEffectAct;
        }
    }

    protected virtual void OnDisable()
    {
        if (familyMapManager != null)
        {
            familyMapManager.PlayerDanceEvent -= OnPlayerDance;
            familyMapManager.PlayerRewardCoinActionEvent -= SelfRewardEffectAct;
        }
    }

    private void OnDestroy()
    {
        // HasInstance guards mean teardown only touches a pool or scheduler that still exists.
        if (MonoSingleton<UIResourcesPool>.HasInstance() && rewardEffectGO != null)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(rewardEffectGO);
        }

        if (MonoSingleton<Scheduler>.HasInstance())
        {
            Scheduler.GetInstance().RemoveTimer(RewardEffectAct);
        }
    }

    protected virtual void SetDancing(bool bDancing)
    {
        // bDance is the flag both coin-effect methods check before playing.
        bDance = bDancing;

        if (bDancing)
        {
            if (_moveControl != null)
            {
                _moveControl.SetMovementState(BaseMovement.StateEnum.DanceState);
            }
        }
        else
        {
            if (_moveControl != null)
            {
                _moveControl.SetMovementState(BaseMovement.StateEnum.StandState);
            }
        }

        // Weapons are hidden while dancing and shown again when standing.
        SetWeaponEnable(!bDancing);
    }

    private void SetWeaponEnable(bool isEnable)
    {
        // Avatars lacking one or both weapons are skipped without error.
        if (avatar != null)
        {
            if (avatar.leftWeapon != null)
            {
                avatar.leftWeapon.SetActive(isEnable);
            }
            if (avatar.rightWeapon != null)
            {
                avatar.rightWeapon.SetActive(isEnable);
            }
        }
    }

    /// <summary>
    /// Timer callback for other players' characters. It plays only when this character is dancing
    /// and is not the leader.
    /// </summary>
    private void RewardEffectAct()
    {
        if (LeaderCharacterManager.GetInstance().LeaderCharacter != null)
        {
            ulong leadID = LeaderCharacterManager.GetInstance().LeaderCharacter.code;

            if (bDance && leadID != _roleId)
            {
                if (coinAct != null)
                {
                    // Stopping the previous action first keeps at most one coin action per
                    // character from this component.
                    ActionManager.Instance.StopAction(coinAct);
                }
                uint acitonId = FamilyConstDataManager.GetInstance().GetConstantValue(PkgCS.FAMILY_CONST_TYPE.FAMILY_BASE);

                // Path is built from the FAMILY_BASE constant; for example, a value of 3 gives
                // "Actions/Scene/PVE_3/Coin".
                coinAct = ActionManager.Instance.PlayAction(string.Concat("Actions/Scene/PVE_", acitonId, "/Coin"), true, false, new GameObject[] { this.gameObject });
            }
        }
    }

    /// <summary>
    /// Reward-event handler. Every BaseDance receives the event, but only the leader's own dancing
    /// character acts on it, and it targets the "Actor" child instead of the root.
    /// </summary>
    private void SelfRewardEffectAct()
    {
        if (LeaderCharacterManager.GetInstance().LeaderCharacter != null)
        {
            ulong leadID = LeaderCharacterManager.GetInstance().LeaderCharacter.code;

            if (bDance && leadID == _roleId)
            {
                Transform effectTrans = transform.FindChild("Actor");
                // If no direct child named "Actor" exists, no effect plays and any earlier coinAct
                // is left running.
                if (effectTrans != null)
                {
                    if (coinAct != null)
                    {
                        ActionManager.Instance.StopAction(coinAct);
                    }
                    uint acitonId = FamilyConstDataManager.GetInstance().GetConstantValue(PkgCS.FAMILY_CONST_TYPE.FAMILY_BASE);

                    coinAct = ActionManager.Instance.PlayAction(string.Concat("Actions/Scene/PVE_", acitonId, "/Coin"), true, false, new GameObject[] { effectTrans.gameObject });
                }
            }
        }
    }

    protected virtual void OnPlayerDance(ulong roleID, EDanceFlag danceFlag)
    {
        // The event is broadcast for every role, so each instance filters for its own id.
        if (roleID != _roleId)
        {
            return;
        }

        // Flags other than start and end leave the state unchanged.
        if (danceFlag == EDanceFlag.end)
        {
            SetDancing(false);
        }
        else if (danceFlag == EDanceFlag.start)
        {
            SetDancing(true);
        }
    }
}
