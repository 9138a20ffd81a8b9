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
