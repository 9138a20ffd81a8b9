using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The dungeons (fights): EnterDungeon leaves the current state for the loading state, which
/// builds the fight of the dungeon entered.
/// </summary>
public class DungeonMgr : MonoSingleton<DungeonMgr>
{
    /// <summary>The dungeon being entered or fought.</summary>
    public ushort enterDungeonID;

    public DungeonEnterType enterType;

    /// <summary>The dungeon created for the fight (null before the first).</summary>
    public Dungeon CurDungeon;

    /// <summary>The dungeon's logic content in the battle scene (its NPCs and enemy spawners).</summary>
    public GameObject logicContent;

    /// <summary>The round (wave) being fought, from 1, and how many the dungeon has.</summary>
    public int curRound = 1;
    public int roundCount = 1;

    /// <summary>The dungeon is won: its last round is beaten.</summary>
    public bool isFinish;

    /// <summary>Makes the dungeon of that table row the one fought (enterDungeonID and enterType follow).</summary>
    public void CreateDungeon(DungeonInfo info, DungeonEnterType type)
    {
        ushort id = info != null ? info.wID : enterDungeonID;
        CurDungeon = new Dungeon(id, info, type);
        enterDungeonID = id;
        enterType = type;
        curRound = 1;
        roundCount = 1;
        isFinish = false;
    }

    /// <summary>The fight has reached the dungeon's last round.</summary>
    public bool IsPassLastRound()
    {
        return curRound >= roundCount;
    }

    /// <summary>
    /// The enemy made in advance at the spawner "..EnemySpawner_round_index" of the logic content
    /// (the first actor under it), or null.
    /// </summary>
    public GameObject GetPreCreateEnenmy(int round, int index)
    {
        if (logicContent == null)
        {
            return null;
        }
        string suffix = "EnemySpawner_" + round + "_" + index;
        Transform[] all = logicContent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name.EndsWith(suffix))
            {
                Actor actor = all[i].GetComponentInChildren<Actor>(true);
                return actor != null ? actor.gameObject : null;
            }
        }
        return null;
    }

    public void EnterDungeon(ushort dungeonID, DungeonEnterType type)
    {
        enterDungeonID = dungeonID;
        enterType = type;
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("LoadingState");
    }
}
