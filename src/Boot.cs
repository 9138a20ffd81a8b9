using Assets.Scripts.Common;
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
}
