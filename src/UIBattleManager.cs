using Assets.Scripts.Common;

/// <summary>
/// The battle screen's UI root: loads and switches the battle controls. Each control is loaded from
/// its prefab the first time it is asked for.
/// </summary>
public class UIBattleManager : UIManager<UIBattleManager>
{
    private const string PrefabFolder = "UIPrefabs/Battle/";

    private UIBattleMainControl mMainControl;
    private UIBattleEvaluationControl mEvaluationControl;
    private UIArenaEvaluationControl mArenaEvaluationControl;

    public UIBattleMainControl mainControl
    {
        get
        {
            if (mMainControl == null)
            {
                RegisterControl(ref mMainControl, PrefabFolder + "UIBattleMainControl");
            }
            return mMainControl;
        }
    }

    public UIBattleEvaluationControl evaluationControl
    {
        get
        {
            if (mEvaluationControl == null)
            {
                RegisterControl(ref mEvaluationControl, PrefabFolder + "UIBattleEvaluationControl");
            }
            return mEvaluationControl;
        }
    }

    public UIArenaEvaluationControl arenaEvaluationControl
    {
        get
        {
            if (mArenaEvaluationControl == null)
            {
                RegisterControl(ref mArenaEvaluationControl, PrefabFolder + "UIArenaEvaluationControl");
            }
            return mArenaEvaluationControl;
        }
    }
}
