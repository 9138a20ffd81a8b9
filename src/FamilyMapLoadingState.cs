using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Entering the guild map: it puts up the loading screen (UILoadingRoot, which the map takes down
/// once the player's model is made), loads the guild map scene (whose FamilyMapContent hands its
/// points to FamilyMapManager), shows the map's main screen through UIFamilyManager, goes on to
/// FamilyMapState and tells FamilyManager's EnterFamilyMapFinish listeners. On the way in it asks for
/// the guild's members, whose panels the map opens when one is tapped.
/// </summary>
public class FamilyMapLoadingState : BaseState
{
    public const string SceneName = "FamilyMapScene";
    public const string LoadingRootName = "UILoadingRoot";

    public override void OnStateEnter()
    {
        GameObject loadingRoot = new GameObject(LoadingRootName);
        Object.DontDestroyOnLoad(loadingRoot);
        Singleton<FamilyManager>.GetInstance().RequestMemberList();
        Application.LoadLevel(SceneName);
        Boot.StartGlobalCoroutine(WaitFamilyMap());
    }

    // The scene's UI root (UIFamilyManager) is there once the scene has loaded.
    private IEnumerator WaitFamilyMap()
    {
        while (!UIFamilyManager.HasInstance())
        {
            yield return null;
        }
        UIFamilyManager.GetInstance().SwitchMainControlEnable(true);
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("FamilyMapState");
        Singleton<FamilyManager>.GetInstance().NotifyEnterFamilyMapFinish();
    }
}
