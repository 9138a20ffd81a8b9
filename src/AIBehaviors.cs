using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The AI of a battle actor. Unless the tutorial controls the actor, it makes a normal attack on
/// its constant target, or else on its next target, every attackInterval seconds; each attack ends
/// with the return state. It keeps the actor's rage (capped at maxRagePercent of maxRage) and the
/// skill rules the tutorial sets: skills it may not use, a skill to use after some normal attacks,
/// and a skill whose use gives the player's leader extra rage.
/// </summary>
public class AIBehaviors : MonoBehaviour
{
    /// <summary>When this actor uses skillID, the leader gets the rage for its skill leaderSkillIndex.</summary>
    public class UseSkillAdditionalRage
    {
        public uint skillID;
        public uint leaderSkillIndex;
    }

    /// <summary>After atkCount more normal attacks the actor uses skillID.</summary>
    public class WaitUseSkill
    {
        public int atkCount;
        public uint skillID;
    }

    /// <summary>Skills this actor may not use.</summary>
    [System.NonSerialized]
    public List<uint> disableSkillID;

    /// <summary>Monsters use their skills by themselves.</summary>
    public bool AutoCastSkill = true;

    public float rage;
    public float maxRage = 100f;

    /// <summary>The fraction of maxRage the rage may reach.</summary>
    public float maxRagePercent = 1f;

    [System.NonSerialized]
    public UseSkillAdditionalRage useSkillAdditionalRage;

    [System.NonSerialized]
    public WaitUseSkill waitUseSkillData;

    /// <summary>Seconds between two normal attacks.</summary>
    public float attackInterval = 1f;

    /// <summary>The last skill it used (0: none yet).</summary>
    public uint lastSkillID;

    private List<object> mStates = new List<object>();
    private ReturnState mReturnState = new ReturnState();
    private float mAttackTimer;

    private void Awake()
    {
        mStates.Add(mReturnState);
    }

    /// <summary>Its state of that class (null: it has none).</summary>
    public T GetState<T>() where T : class
    {
        for (int i = 0; i < mStates.Count; i++)
        {
            T state = mStates[i] as T;
            if (state != null)
            {
                return state;
            }
        }
        return null;
    }

    /// <summary>Adds rage, up to maxRagePercent of maxRage.</summary>
    public void AddRage(float value)
    {
        rage = Mathf.Clamp(rage + value, 0f, maxRage * maxRagePercent);
    }

    /// <summary>Uses the skill unless it is disabled; false when it may not.</summary>
    public bool UseSkill(uint skillID)
    {
        if (disableSkillID != null && disableSkillID.Contains(skillID))
        {
            return false;
        }
        lastSkillID = skillID;
        if (useSkillAdditionalRage != null && useSkillAdditionalRage.skillID == skillID)
        {
            GiveLeaderRage();
        }
        return true;
    }

    // The leader's rage is filled to its cap, which is what its skill needs.
    private void GiveLeaderRage()
    {
        if (!MonoSingleton<BattleManager>.HasInstance())
        {
            return;
        }
        ListView<Actor> players = MonoSingleton<BattleManager>.GetInstance().Players;
        for (int i = 0; i < players.Count; i++)
        {
            AIBehaviors ai = players[i].AIBehaviors;
            if (players[i].isLeader && ai != null)
            {
                ai.AddRage(ai.maxRage);
            }
        }
    }

    private void Update()
    {
        Actor actor = GetComponent<Actor>();
        if (actor == null || actor.isDead || actor.isNewbieGuideControl)
        {
            return;
        }
        Actor target = actor.constantTarget != null ? actor.constantTarget : actor.nextTarget;
        if (target == null || target.isDead)
        {
            return;
        }
        mAttackTimer += Time.deltaTime;
        if (mAttackTimer < attackInterval)
        {
            return;
        }
        mAttackTimer = 0f;
        actor.nextTarget = null;
        NormalAttack();
    }

    private void NormalAttack()
    {
        if (waitUseSkillData != null)
        {
            waitUseSkillData.atkCount--;
            if (waitUseSkillData.atkCount <= 0)
            {
                uint skillID = waitUseSkillData.skillID;
                waitUseSkillData = null;
                UseSkill(skillID);
            }
        }
        mReturnState.Complete();
    }
}
