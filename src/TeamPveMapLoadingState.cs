using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Entering the team map: it puts up the loading screen (UILoadingRoot, which the map takes down
/// once the player's model is made), loads the team map scene (whose TeamPveMapContent hands its
/// points to TeamPveMapManager, which asks to join), shows the map's main screen through
/// UITeamPveManager, goes on to TeamPveMapState and tells TeamPVEManager the map is up.
/// </summary>
public class TeamPveMapLoadingState : BaseState
{
    public const string SceneName = "TeamPveMapScene";
    public const string LoadingRootName = "UILoadingRoot";

    public override void OnStateEnter()
    {
        GameObject loadingRoot = new GameObject(LoadingRootName);
        Object.DontDestroyOnLoad(loadingRoot);
        Application.LoadLevel(SceneName);
        Boot.StartGlobalCoroutine(WaitTeamPveMap());
    }

    // The scene's UI root (UITeamPveManager) is there once the scene has loaded.
    private IEnumerator WaitTeamPveMap()
    {
        while (!UITeamPveManager.HasInstance())
        {
            yield return null;
        }
        MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl.controlEnabled = true;
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("TeamPveMapState");
        Singleton<TeamPVEManager>.GetInstance().FinishEnterTeamPveMap();
    }
}
