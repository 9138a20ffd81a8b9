using Assets.Scripts.Common;

/// <summary>
/// The dungeons (fights): EnterDungeon leaves the current state for the loading state, which
/// builds the fight of the dungeon entered.
/// </summary>
public class DungeonMgr : MonoSingleton<DungeonMgr>
{
    /// <summary>The dungeon being entered or fought.</summary>
    public ushort enterDungeonID;

    public DungeonEnterType enterType;

    public void EnterDungeon(ushort dungeonID, DungeonEnterType type)
    {
        enterDungeonID = dungeonID;
        enterType = type;
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("LoadingState");
    }
}
