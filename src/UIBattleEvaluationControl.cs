using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The battle's result screen. Its buttons: again (fight the dungeon again), go to next (enter the
/// next dungeon of its group), next (continue: back to the hall) and the ways back to the hall.
/// </summary>
public class UIBattleEvaluationControl : UIBaseControl
{
    public GameObject nextBtn;
    public GameObject againBtn;
    public GameObject goToNextBtn;

    /// <summary>The buttons that lead back to the hall, by the index the tutorial gives.</summary>
    public GameObject[] returnHallBtns = new GameObject[0];

    protected override void OnInitialize()
    {
        UIEventListener.Get(nextBtn).onClick = OnClickReturnHall;
        UIEventListener.Get(againBtn).onClick = OnClickAgain;
        UIEventListener.Get(goToNextBtn).onClick = OnClickGoToNext;
        for (int i = 0; i < returnHallBtns.Length; i++)
        {
            UIEventListener.Get(returnHallBtns[i]).onClick = OnClickReturnHall;
        }
    }

    public GameObject GetNewbieGuideGoToNextButton()
    {
        return goToNextBtn;
    }

    /// <summary>The way back to the hall of that index, or null.</summary>
    public GameObject GetNewbieGuideReturnHallButton(uint index)
    {
        return index < returnHallBtns.Length ? returnHallBtns[index] : null;
    }

    private void OnClickReturnHall(GameObject go)
    {
        DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
        if (dungeonMgr.CurDungeon != null && dungeonMgr.CurDungeon.enterType == DungeonEnterType.TEAMPVE && TeamPveMapManager.HasInstance())
        {
            MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("TeamPveMapLoadingState");
            return;
        }
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
    }

    private void OnClickAgain(GameObject go)
    {
        DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
        dungeonMgr.EnterDungeon(dungeonMgr.CurDungeon.DungeonID, dungeonMgr.CurDungeon.enterType);
    }

    /// <summary>Enters the dungeon after this one in its group; there is none after the last.</summary>
    private void OnClickGoToNext(GameObject go)
    {
        DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
        DungeonInfo info = dungeonMgr.CurDungeon.info;
        if (info == null)
        {
            return;
        }
        DungeonInfo next = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo(info.wArea, info.bGroup, (byte)(info.bGroupIndex + 1), info.bDifficulty);
        if (next != null)
        {
            dungeonMgr.EnterDungeon(next.wID, dungeonMgr.CurDungeon.enterType);
        }
    }
}
