using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

/// <summary>
/// The first script of the first scene. It lives as long as the game, owns the root state
/// machine and starts it in LaunchState.
/// </summary>
public class Boot : MonoSingleton<Boot>
{
    private const string RandomNamePath = "Config/RandomName";

    public GameObject backGround;

    public StateMachine RootStateMachine;

    public bool IsUpdateSuccess;

    public uint IOSLowestMem;

    /// <summary>Extra logging of the scenes.</summary>
    public bool bPrintLog;

    /// <summary>The level a new role starts at.</summary>
    public int defaultLeaderLevel = 1;

    /// <summary>The professions (CharacterProfessionType numbers) a new role may take.</summary>
    public int[] openProfessions = new int[] { 1, 2, 3, 4, 5 };

    /// <summary>The functions the server switched off.</summary>
    public List<SHIELD_UI_MACRO> shieldedFuncs = new List<SHIELD_UI_MACRO>();

    /// <summary>The lightmaps of the scene shown now.</summary>
    public Texture2D[] sceneLightMaps = new Texture2D[0];

    /// <summary>The signed-in account's social profile.</summary>
    public PlayerSocialAccount playerSocialAccount = new PlayerSocialAccount();

    /// <summary>A role is logged in.</summary>
    public bool isLogin;

    /// <summary>The picture notice was shown in this session.</summary>
    public bool hasShowNotice;

    /// <summary>The Christmas look (snow) is on.</summary>
    public bool isChrismas;

    /// <summary>The web view opens by itself in the hall.</summary>
    public bool isAutoShowWebView;

    /// <summary>How many chat bubbles the family map shows at once (PlayerTalkControlManager).</summary>
    public int maxTalkBubbles = 6;

    /// <summary>Time (realtimeSinceStartup) the player pressed enter game on the launch screen.</summary>
    public static float timeflag;

    /// <summary>Offline play: local data is saved and read instead of asking the server.</summary>
    public static bool EnableSerialize;

    /// <summary>The game was not yet entered in this session (the update check runs first).</summary>
    public bool m_isFirstTimeEnterGame = true;

    /// <summary>The update check already ran in this session.</summary>
    public bool bCheckUpdate;

    /// <summary>Extra logging of the update (IIPS) steps.</summary>
    public bool debugIIPS;

    /// <summary>Free memory (MB) at or below which the launch screen warns the player.</summary>
    public long memWarningValue = 100;

    /// <summary>The version of the app's resources, compared with the stored one for updates.</summary>
    public string AppVersion = "1.0.0";

    /// <summary>The build number of the installed package.</summary>
    public string BuildVersion = "1";

    /// <summary>The build number the launch screen shows.</summary>
    public string newBuildVersion = "1";

    /// <summary>Counts the windows closed with the back action (hall screens' OnBack).</summary>
    public int CloseWindowFlag;

    /// <summary>The hall scene is the animated one (its look depends on the hall type).</summary>
    public bool dynamicHall;

    /// <summary>Several deploys (formations) can be kept and switched.</summary>
    public bool hasOpenMultiDeploy;

    /// <summary>The rate-the-game comment is offered.</summary>
    public bool IsOpenComment;

    /// <summary>The activities and battles the server keeps closed.</summary>
    public List<ActivityBattleID> serverLockedIDs = new List<ActivityBattleID>();

    /// <summary>
    /// Tuning of the family map: players shown at once on each device class (0 or less: the
    /// constant table's value), how often the position is sent with few or many players around
    /// and the player count between the two, and whether other players use the lowest model.
    /// </summary>
    public int familyMaxDisplayCountForLowestend;
    public int familyMaxDisplayCountForLowend;
    public int familyMaxDisplayCountForMediumend;
    public int familyMaxDisplayCountForHighend;
    public int familySendPosTimeWhenPlayerLess;
    public int familySendPosTimeWhenPlayerMore;
    public int familySendPosPlayerNum;
    public bool isFamilyPlayerUseLod2;

    protected override void Init()
    {
        Object.DontDestroyOnLoad(gameObject);
        RootStateMachine = new StateMachine();
    }

    private void Start()
    {
        RootStateMachine.ChangeState("LaunchState");
    }

    /// <summary>
    /// True when the device has at least IOSLowestMem of free memory, enough to play the CG.
    /// </summary>
    public bool CheckLowestIOSPlayCG()
    {
        return WGPlugin.WGGetAvaMemory() >= IOSLowestMem;
    }

    /// <summary>
    /// A family name and a given name drawn from the random name table: its first line lists the
    /// family names and its second the given names, separated by commas.
    /// </summary>
    public string GetRandonName()
    {
        TextAsset table = Resources.Load(RandomNamePath, typeof(TextAsset)) as TextAsset;
        string[] lines = table.text.Split('\n');
        string[] familyNames = lines[0].Trim().Split(',');
        string[] givenNames = lines[1].Trim().Split(',');
        return familyNames[Random.Range(0, familyNames.Length)].Trim() + givenNames[Random.Range(0, givenNames.Length)].Trim();
    }

    public bool IsFuncOpen(SHIELD_UI_MACRO func)
    {
        return !shieldedFuncs.Contains(func);
    }

    public bool IsProfessionOpen(CharacterProfessionType profession)
    {
        return System.Array.IndexOf(openProfessions, (int)profession) >= 0;
    }

    /// <summary>
    /// Whether the server has this activity or battle open; when it is closed and showTips is
    /// set, the player is told it is not open yet.
    /// </summary>
    public bool IsServerUnlock(ActivityBattleID id, bool showTips = true)
    {
        bool unlock = !serverLockedIDs.Contains(id);
        if (!unlock && showTips)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"));
        }
        return unlock;
    }

    /// <summary>Runs a coroutine on Boot, so it goes on across scene loads.</summary>
    public static Coroutine StartGlobalCoroutine(IEnumerator routine)
    {
        return GetInstance().StartCoroutine(routine);
    }

    /// <summary>Destroys the object of that name once delay seconds have passed.</summary>
    public void LateDestroyGameObject(string name, float delay)
    {
        StartCoroutine(DestroyAfter(name, delay));
    }

    private IEnumerator DestroyAfter(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject go = GameObject.Find(name);
        if (go != null)
        {
            Object.Destroy(go);
        }
    }

    /// <summary>Quits the game (sender: whatever asked, unused).</summary>
    public void QuitApplication(object sender)
    {
        Application.Quit();
    }

    /// <summary>Raises a runtime error with this message, for the crash report.</summary>
    public void ThrowRuntimeException(string message)
    {
        throw new System.Exception(message);
    }

    /// <summary>Gives the scene these lightmaps (append: after the ones it has).</summary>
    public void ChangeLightMap(Texture2D[] lightMaps, bool append)
    {
        if (!append)
        {
            sceneLightMaps = lightMaps;
            return;
        }
        List<Texture2D> all = new List<Texture2D>(sceneLightMaps);
        all.AddRange(lightMaps);
        sceneLightMaps = all.ToArray();
    }
}
