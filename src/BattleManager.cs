using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The battle being fought: its actors on each side, the one the player selected, whether the
/// player paused, and its result (WIN once every enemy is dead, which in the last round finishes
/// the dungeon; FAILED once every player is; then the result screen shows). It also keeps the camera place the tutorial saved
/// before the gank cut scene.
/// </summary>
public class BattleManager : MonoSingleton<BattleManager>
{
    public enum EBattleResult
    {
        /// <summary>Still being fought.</summary>
        NONE,
        WIN,
        FAILED,
        ESCAPE,
    }

    /// <summary>A camera place: local position and rotation (Euler angles).</summary>
    public class NewbieGuideCameraTrans
    {
        public Vector3 position;
        public Vector3 rotate;
    }

    /// <summary>The player's side (heroes) and the enemy's (monsters).</summary>
    public ListView<Actor> Players = new ListView<Actor>();
    public ListView<Actor> Enemys = new ListView<Actor>();

    public EBattleResult BattleResult;

    /// <summary>The player paused the battle.</summary>
    public bool isUserPause;

    /// <summary>The actor the player selected (null: none).</summary>
    public Actor selectedActor;

    public NewbieGuideCameraTrans newbieGuideCameraTrans;
    public bool hasNewbieGuideCameraTrans;

    /// <summary>Every actor: the players, then the enemies.</summary>
    public ListView<Actor> AllActors
    {
        get
        {
            ListView<Actor> all = new ListView<Actor>(Players);
            all.AddRange(Enemys);
            return all;
        }
    }

    public void AddActor(Actor actor)
    {
        ListView<Actor> side = actor.ActorType == Actor.EActorType.HERO_ACTOR ? Players : Enemys;
        if (!side.Contains(actor))
        {
            side.Add(actor);
        }
    }

    public void RemoveActor(Actor actor)
    {
        Players.Remove(actor);
        Enemys.Remove(actor);
        if (selectedActor == actor)
        {
            selectedActor = null;
        }
    }

    /// <summary>An actor died: the battle is won or lost when a whole side is dead.</summary>
    public void OnActorDead(Actor actor)
    {
        if (BattleResult != EBattleResult.NONE)
        {
            return;
        }
        if (AllDead(Enemys))
        {
            BattleResult = EBattleResult.WIN;
            if (MonoSingleton<DungeonMgr>.HasInstance() && MonoSingleton<DungeonMgr>.GetInstance().IsPassLastRound())
            {
                MonoSingleton<DungeonMgr>.GetInstance().isFinish = true;
            }
        }
        else if (AllDead(Players))
        {
            BattleResult = EBattleResult.FAILED;
        }
        if (BattleResult != EBattleResult.NONE && MonoSingleton<UIBattleManager>.HasInstance())
        {
            MonoSingleton<UIBattleManager>.GetInstance().mainControl.controlEnabled = false;
            MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.controlEnabled = true;
        }
    }

    private bool AllDead(ListView<Actor> side)
    {
        for (int i = 0; i < side.Count; i++)
        {
            if (!side[i].isDead)
            {
                return false;
            }
        }
        return side.Count > 0;
    }

    /// <summary>The object of the enemy with that character ID (null: none).</summary>
    public GameObject GetNewbieGuideGankGameObject(uint wID)
    {
        for (int i = 0; i < Enemys.Count; i++)
        {
            Actor enemy = Enemys[i];
            if (enemy.CharacterInfo != null && enemy.CharacterInfo.data != null && enemy.CharacterInfo.data.wID == wID)
            {
                return enemy.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Selects the actor; with gankTarget, during a gank an enemy that may be ganked becomes the
    /// gank's target.
    /// </summary>
    public void SelectActor(Actor actor, bool gankTarget)
    {
        selectedActor = actor;
        if (gankTarget && actor != null && actor.selectedEnableOnGank)
        {
            BattleGankManager gank = MonoSingleton<BattleGankManager>.GetInstance();
            if (gank.IsGankState)
            {
                gank.gankTarget = actor;
            }
        }
    }
}
