using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// A fighter of the battle, hero or monster: its character, its HP (never taken below the minimum
/// limit while it lives), its targets and the flags the tutorial sets on it. It joins the battle's
/// lists when it starts and leaves them when destroyed.
/// </summary>
public class Actor : MonoBehaviour
{
    /// <summary>Heroes fight on the player's side (BattleManager.Players), monsters on the enemy's.</summary>
    public enum EActorType
    {
        HERO_ACTOR,
        MONSTER_ACTOR,
    }

    public EActorType ActorType;

    /// <summary>The character it is (data.wID names it in the tutorial's steps).</summary>
    [System.NonSerialized]
    public Character CharacterInfo;

    /// <summary>Its AI, on the same object (null: it has none).</summary>
    [System.NonSerialized]
    public AIBehaviors AIBehaviors;

    /// <summary>The player's leader.</summary>
    public bool isLeader;

    public int MaxHP = 1;

    /// <summary>The fraction of MaxHP its HP cannot drop below while it lives (0: none).</summary>
    public float minHPLimitPercentage;

    /// <summary>The tutorial drives it: its AI does not act by itself.</summary>
    public bool isNewbieGuideControl;

    /// <summary>The target of its next normal attack (taken by the AI when it attacks).</summary>
    [System.NonSerialized]
    public Actor nextTarget;

    /// <summary>The target its normal attacks always go to while it is set.</summary>
    [System.NonSerialized]
    public Actor constantTarget;

    /// <summary>It may be chosen as the target of a gank.</summary>
    public bool selectedEnableOnGank = true;

    private int mHP = 1;
    private bool mDead;

    /// <summary>Its HP, kept in 0..MaxHP and, while it lives, at or above the minimum limit.</summary>
    public int HP
    {
        get { return mHP; }
        set
        {
            int min = Mathf.CeilToInt(MaxHP * minHPLimitPercentage);
            mHP = Mathf.Clamp(Mathf.Max(value, min), 0, MaxHP);
            if (mHP == 0)
            {
                Die();
            }
        }
    }

    public bool isDead
    {
        get { return mDead; }
    }

    private void Awake()
    {
        AIBehaviors = GetComponent<AIBehaviors>();
        mHP = MaxHP;
    }

    private void Start()
    {
        MonoSingleton<BattleManager>.GetInstance().AddActor(this);
    }

    private void OnDestroy()
    {
        if (MonoSingleton<BattleManager>.HasInstance())
        {
            MonoSingleton<BattleManager>.GetInstance().RemoveActor(this);
        }
    }

    /// <summary>Kills it at once, whatever its minimum HP limit.</summary>
    public void DeadNow()
    {
        mHP = 0;
        Die();
    }

    private void Die()
    {
        if (mDead)
        {
            return;
        }
        mDead = true;
        if (MonoSingleton<BattleManager>.HasInstance())
        {
            MonoSingleton<BattleManager>.GetInstance().OnActorDead(this);
        }
    }
}
