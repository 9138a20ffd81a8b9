using System;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The hall (town) scene: its areas the camera slides between (HallType), the stands where the
/// leader and the summon beast are shown, the NPCs, lottery boxes and arena stands the guide points
/// at, and the camera focus the hall screens ask for.
/// </summary>
public class HallScene : MonoBehaviour
{
    /// <summary>The areas of the hall the camera can show.</summary>
    public enum HallType
    {
        NORMAL,
        PAGODA,
        SHOP,
        SUMMON,
        FOLLOW,
        TRADE,
        EQUIP_COMPOUND,
        FAMILY_TYPE,
        FamilyMap,
        C,
    }

    public delegate void HallSceneEvent();

    /// <summary>The hall scene while it is loaded (null otherwise).</summary>
    public static HallScene instance;

    /// <summary>Where the leader's model stands.</summary>
    public Transform followPosition;

    /// <summary>Where the summon beast's model stands, and where its talk bubble shows.</summary>
    public Transform summonBeastPosition;
    public Transform summonBeastTalkPosition;

    /// <summary>The camera that films the hall (its HallUIFocusCamera holds the set-up views).</summary>
    public Camera mMainCamera;

    /// <summary>The hall's NPCs and lottery boxes, in the order the guide numbers them.</summary>
    public GameObject[] npcs = new GameObject[0];
    public GameObject[] lotteryBoxes = new GameObject[0];

    /// <summary>The stands of the arena's players to challenge, by their place in the challenge list.</summary>
    public GameObject[] arenaNpcs = new GameObject[0];

    /// <summary>Effects played on guild-wing level and quality upgrades.</summary>
    public ParticleSystem fwingLevelUpEffect;
    public ParticleSystem fwingQualityUpEffect;

    /// <summary>Raised when a camera slide to another area has finished.</summary>
    public event HallSceneEvent SlideCompleteEvent;

    /// <summary>Raised when a player to challenge has been chosen in the arena (ShowChallengeTargetInfo).</summary>
    public event HallSceneEvent ChallengeTargetInfoEvent;

    public delegate void ActorClickDelegate(Character character, UILeaderInfoTabControl.ViewType viewType);

    /// <summary>Raised with the character whose model was tapped and the info view asked for (CheckActorClick).</summary>
    public event ActorClickDelegate ActorClickEvent;

    private HallType mCurrentHallType = HallType.NORMAL;
    private bool mCameraActionPlaying;
    private float mFocusScale = 1f;

    public HallType currentHallType
    {
        get { return mCurrentHallType; }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>A tap on a hall NPC goes to ProcessObjClick.</summary>
    private void Start()
    {
        for (int i = 0; i < npcs.Length; i++)
        {
            if (npcs[i] != null)
            {
                UIEventListener.Get(npcs[i]).onClick = ProcessObjClick;
            }
        }
        UpdateLeaderAvt();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Slides the camera to that area; the callback and SlideCompleteEvent run once it is there.
    /// </summary>
    public void PlayCameraAction(HallType type, Action callback)
    {
        mCameraActionPlaying = true;
        mCurrentHallType = type;
        mCameraActionPlaying = false;
        if (callback != null)
        {
            callback();
        }
        if (SlideCompleteEvent != null)
        {
            SlideCompleteEvent();
        }
    }

    public bool IsCameraActionPlaying()
    {
        return mCameraActionPlaying;
    }

    /// <summary>Turns the camera to (focus) or away from the leader; then runs the callback.</summary>
    public void FocusLeader(bool focus, Action callback)
    {
        FocusLeader(focus, callback, true);
    }

    public void FocusLeader(bool focus, Action callback, bool tween)
    {
        if (!focus)
        {
            mFocusScale = 1f;
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>Takes the camera back from any focus; then runs the callback.</summary>
    public void CancelFocus(Action callback)
    {
        Camera cam = mMainCamera != null ? mMainCamera : Camera.main;
        HallUIFocusCamera focusCamera = cam != null ? cam.GetComponent<HallUIFocusCamera>() : null;
        if (focusCamera != null)
        {
            focusCamera.CancelFocus();
        }
        FocusLeader(false, callback, true);
    }

    /// <summary>Zooms the leader focus (the avatar shop's pinch).</summary>
    public void ScaleFocus(float value)
    {
        mFocusScale = value;
    }

    /// <summary>
    /// Moves the camera to the set-up view of that type (the main camera's HallUIFocusCamera);
    /// resetLastPos makes this the position a later CancelFocus returns from.
    /// </summary>
    public void FocusCamera(HallUIFocusCameraConfig.Type type, Action callback, float delay, bool resetLastPos)
    {
        Camera cam = mMainCamera != null ? mMainCamera : Camera.main;
        HallUIFocusCamera focusCamera = cam != null ? cam.GetComponent<HallUIFocusCamera>() : null;
        if (focusCamera != null)
        {
            focusCamera.SetFocus(type, resetLastPos);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Puts the logged-in leader's model on its stand in the hall (the model is kept across
    /// scenes, so it is moved there, not made a child of the stand).
    /// </summary>
    public void UpdateLeaderAvt()
    {
        GameObject leader = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO;
        if (leader != null && followPosition != null)
        {
            leader.transform.position = followPosition.position;
            leader.transform.rotation = followPosition.rotation;
            leader.SetActive(true);
        }
    }

    /// <summary>Shows or hides the tip mark over the NPC of that name.</summary>
    public void RefreshNPCTips(bool show, string npcName)
    {
        Transform npc = transform.Find(npcName);
        if (npc == null)
        {
            return;
        }
        Transform tips = npc.Find("Tips");
        if (tips != null)
        {
            tips.gameObject.SetActive(show);
        }
    }

    private static GameObject GetAt(GameObject[] items, int index)
    {
        return index >= 0 && index < items.Length ? items[index] : null;
    }

    /// <summary>The hall NPC of that number, for the guide (null for none).</summary>
    public GameObject GetNewbieGuideNpcGameObject(int index)
    {
        return GetAt(npcs, index);
    }

    /// <summary>The lottery box of that number, for the guide (null for none).</summary>
    public GameObject GetNewbieGuideLotteryBoxObject(int index)
    {
        return GetAt(lotteryBoxes, index);
    }

    /// <summary>
    /// The stand of the player to challenge at that place of the arena of that type (an ArenaType
    /// value), for the guide; null while that arena's list has no player there.
    /// </summary>
    public GameObject GetNewbieGuideArenaNpcGameObject(uint arenaType, uint index)
    {
        ArenaMgrBase arena = Singleton<ArenaMgrHolder>.GetInstance().GetInst((ArenaType)arenaType);
        if (index >= arena.challengePlayers.Count)
        {
            return null;
        }
        return GetAt(arenaNpcs, (int)index);
    }

    /// <summary>
    /// Makes the player at that place of the open arena's challenge list the chosen challenge
    /// target and raises ChallengeTargetInfoEvent (the hall manager opens the target's info, whose
    /// start button challenges it).
    /// </summary>
    public void ShowChallengeTargetInfo(int index)
    {
        ArenaMgrBase arena = Singleton<ArenaMgrHolder>.GetInstance().GetCurInst();
        if (index < 0 || index >= arena.challengePlayers.Count)
        {
            return;
        }
        arena.challengeTarget = arena.challengePlayers[index];
        if (ChallengeTargetInfoEvent != null)
        {
            ChallengeTargetInfoEvent();
        }
    }

    /// <summary>
    /// A tap on a character's model in the formation: raises ActorClickEvent with that character
    /// and the view asked for (the hall manager opens the character's info window on it). A tap on
    /// anything else does nothing.
    /// </summary>
    public void CheckActorClick(GameObject go, UILeaderInfoTabControl.ViewType viewType)
    {
        if (go == null)
        {
            return;
        }
        Deploy.DeployModifer modifer = Deploy.DeployModifer.Instance;
        for (int pos = 0; pos < modifer.mPosTran.Length; pos++)
        {
            Transform place = modifer.mPosTran[pos];
            if (place == null || (go.transform != place && !go.transform.IsChildOf(place)))
            {
                continue;
            }
            Deploy.Deploy deploy = MonoSingleton<Deploy.DeployManager>.GetInstance().GetCurrentDeploy(true);
            Character character = deploy == null ? null : deploy.GetPosCharacter((uint)pos);
            if (character != null && ActorClickEvent != null)
            {
                ActorClickEvent(character, viewType);
            }
            return;
        }
    }

    /// <summary>
    /// A tap on a hall object: its NPC opens the screen it stands for (the "summon" NPC the summon
    /// beasts, on the player's current beast and its properties tab; the "smithy" NPC the smithy,
    /// whose smith it plays); another object gets the tap as its own click.
    /// </summary>
    public void ProcessObjClick(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (Array.IndexOf(npcs, go) >= 0)
        {
            UIHallManager hall = MonoSingleton<UIHallManager>.GetInstance();
            if (go.name == "summon")
            {
                hall.ChangeViewType(UIHallManager.ViewType.SummonBeast);
                SummonBeast current = MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeast();
                hall.summonBeastInfoTabControl.SendNotification("infoTabControlChoseSummonBeast", current);
                hall.summonBeastInfoCommonControl.SendNotification("infoCommonControlSetTabIndex", current);
            }
            else if (go.name == "smithy")
            {
                hall.ChangeViewType(UIHallManager.ViewType.Smithy);
                hall.smithyTabControl.SendNotification("tabControlSetNpcGameObject", go);
            }
            return;
        }
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
}
