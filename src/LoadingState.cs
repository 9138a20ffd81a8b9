using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The battle's loading: it makes the entered dungeon the one fought and loads the loading scene,
/// whose LoadingUIScene loads the battle scene (FF13Battle) alongside its animation; once the
/// battle scene is up (its BattleManager is there) the state goes on to BattleState.
/// </summary>
public class LoadingState : BaseState
{
    public override void OnStateEnter()
    {
        DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
        // A dungeon made by CreateDungeon before the change (team PVE) keeps how it was entered.
        if (dungeonMgr.CurDungeon != null && dungeonMgr.CurDungeon.DungeonID == dungeonMgr.enterDungeonID)
        {
            dungeonMgr.CreateDungeon(dungeonMgr.CurDungeon.info, dungeonMgr.CurDungeon.enterType);
        }
        else
        {
            dungeonMgr.CreateDungeon(Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo(dungeonMgr.enterDungeonID), dungeonMgr.enterType);
        }
        Application.LoadLevel("LoadingScene");
        Boot.StartGlobalCoroutine(WaitBattleScene());
    }

    private IEnumerator WaitBattleScene()
    {
        while (!MonoSingleton<BattleManager>.HasInstance())
        {
            yield return null;
        }
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("BattleState");
    }
}
