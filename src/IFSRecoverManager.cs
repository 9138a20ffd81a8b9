using System.Collections;
using System.IO;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Repairs the game's resource package (IFS) when it was marked broken: every file of the package
/// is read again, one step of progress per file. With no package marked broken, CheckIFS ends at
/// once. The broken mark survives a restart (PlayerPrefs), so an interrupted repair runs again.
/// </summary>
public class IFSRecoverManager : MonoSingleton<IFSRecoverManager>
{
    public enum RecoverType
    {
        /// <summary>The package shipped with the app.</summary>
        appFile,
    }

    public delegate void VoidDelegate();

    /// <summary>The PlayerPrefs key of the broken mark (UpdateStrtegy.SetBrokenFlag sets it).</summary>
    public const string BrokenFlagKey = "IFSBrokenFlag";

    private const int FilesPerFrame = 20;

    /// <summary>Raised after each file checked.</summary>
    public event VoidDelegate UpdateProgressEvent;

    public int currentProgressCount;

    public int totalProgressCount;

    public bool IsBroken
    {
        get { return PlayerPrefs.GetInt(BrokenFlagKey, 0) == 1; }
    }

    /// <summary>Coroutine: when the package is marked broken, reads all its files again and clears the mark.</summary>
    public IEnumerator CheckIFS(RecoverType type)
    {
        if (!IsBroken)
        {
            yield break;
        }
        string root = Resources.root;
        string[] files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
        totalProgressCount = files.Length;
        currentProgressCount = 0;
        for (int i = 0; i < files.Length; i++)
        {
            try
            {
                File.ReadAllBytes(files[i]);
            }
            catch (IOException e)
            {
                ssLogger.LogError("IFSRecoverManager: cannot read " + files[i] + ": " + e.Message);
            }
            currentProgressCount = i + 1;
            if (UpdateProgressEvent != null)
            {
                UpdateProgressEvent();
            }
            if (currentProgressCount % FilesPerFrame == 0)
            {
                yield return null;
            }
        }
        ClearBrokenFlag();
    }

    /// <summary>Takes the broken mark off the package (it was repaired or extracted anew).</summary>
    public void ClearBrokenFlag()
    {
        PlayerPrefs.DeleteKey(BrokenFlagKey);
    }
}
