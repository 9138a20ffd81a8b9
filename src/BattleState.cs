using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The battle, once LoadingState has loaded its scene: it takes the dungeon's logic content, sets
/// the summon and gank costs of this fight (the newbie dungeon has its own) and shows the battle
/// screen. Leaving it ends the battle: its managers and screen go.
/// </summary>
public class BattleState : BaseState
{
    public override void OnStateEnter()
    {
        DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
        dungeonMgr.logicContent = GameObject.Find("LogicContent");
        bool newbie = dungeonMgr.CurDungeon != null && dungeonMgr.CurDungeon.enterType == DungeonEnterType.NewbieFighting;
        UFE.config.QTESummonBeastCost = newbie ? UFE.config.newbieDungeonSummonBeastCost : UFE.config.normalSummonBeastCost;
        UFE.config.gankOptions.gkGankCost = newbie ? UFE.config.gankOptions.gkNewbieDungeonGankCost : UFE.config.gankOptions.gkNormalGankCost;
        MonoSingleton<UIBattleManager>.GetInstance().mainControl.controlEnabled = true;
    }

    public override void OnStateLeave()
    {
        MonoSingleton<DungeonMgr>.GetInstance().logicContent = null;
        if (MonoSingleton<BattleGankManager>.HasInstance())
        {
            MonoSingleton<BattleGankManager>.GetInstance().DestroySelf();
        }
        if (MonoSingleton<BattleManager>.HasInstance())
        {
            MonoSingleton<BattleManager>.GetInstance().DestroySelf();
        }
        if (MonoSingleton<UIBattleManager>.HasInstance())
        {
            MonoSingleton<UIBattleManager>.GetInstance().DestroySelf();
        }
    }
}
