using System.Collections;
using System.IO;
using System.Xml;
using Apollo;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The game's update flow: the first extract of the resource package shipped with the app and
/// the version check and download through the Apollo update SDK. When the flow ends it marks the
/// update as done, calls back the launch screen and signs in. The update config (UpdateCfg.xml in the
/// persistent folder) records the app version the last update finished for.
/// </summary>
public class UpdateStrtegy : MonoSingleton<UpdateStrtegy>
{
    public delegate void UpdateCallback();

    private const string UpdateCfgFile = "UpdateCfg.xml";

    /// <summary>The first resource package shipped with the app (the launch screen's s_firstifs).</summary>
    private const string FirstPackage = "first.png";

    /// <summary>The marker that the extracted package is complete and in use.</summary>
    private const string UseCuruseFile = "usecuruse";

    /// <summary>The resource version in place (PlayerPrefs); the app's own until an update applies one.</summary>
    private const string ResVersionKey = "ResVersion";

    /// <summary>An update brought new resources, so the cached ones are to be cleaned.</summary>
    public bool bCleanResCache;

    private UpdateCallback mCallback;

    private static string PersistentFile(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    /// <summary>Points the update at the environment of the server type (release or staging).</summary>
    public void AdjustApolloEnv(ServerType serverType)
    {
        if (serverType != null)
        {
            SVersionVar.SetApolloEnv(serverType.type);
        }
    }

    /// <summary>Gets a new update flow ready; callback runs when it ends.</summary>
    public void InitData(UpdateCallback callback)
    {
        mCallback = callback;
    }

    /// <summary>True when the update config was written for the app version now installed.</summary>
    public bool TestUpdateCfgEqualsWithVersion()
    {
        if (!TestUpdateCfgXmlExist())
        {
            return false;
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(PersistentFile(UpdateCfgFile));
        XmlAttribute version = doc.DocumentElement.Attributes["version"];
        return version != null && version.Value == MonoSingleton<Boot>.GetInstance().AppVersion;
    }

    public bool TestUpdateCfgXmlExist()
    {
        return File.Exists(PersistentFile(UpdateCfgFile));
    }

    /// <summary>True when the app ships the first resource package of that name.</summary>
    public bool TestFirstExtractPath(string packageName)
    {
        return File.Exists(Path.Combine(Application.streamingAssetsPath, packageName));
    }

    /// <summary>Marks the resource package broken (or not), so IFSRecoverManager repairs it.</summary>
    public void SetBrokenFlag(bool broken)
    {
        PlayerPrefs.SetInt(IFSRecoverManager.BrokenFlagKey, broken ? 1 : 0);
    }

    /// <summary>Removes the marker of a complete extract, before a new extract starts.</summary>
    public void DeleteUseCuruseFile()
    {
        string file = PersistentFile(UseCuruseFile);
        if (File.Exists(file))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Extracts the first resource package shipped with the app into the persistent folder, marks
    /// the extract complete and goes on to the version check (checkUpdate 3: resources only).
    /// </summary>
    public void InitFirstIfsPackageExtract(int type, int checkUpdate)
    {
        string package = FirstPackage;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.Copy(Path.Combine(Application.streamingAssetsPath, package), PersistentFile(package), true);
        File.WriteAllText(PersistentFile(UseCuruseFile), MonoSingleton<Boot>.GetInstance().AppVersion);
        InitApolloUpdateStrategy_1(checkUpdate != 3, type, checkUpdate);
    }

    /// <summary>
    /// Runs the version check through the Apollo update SDK (checkApp: the app's version too, not
    /// only the resources'). The SDK answers a frame later; a newer version is downloaded and
    /// applied, then the flow ends.
    /// </summary>
    public void InitApolloUpdateStrategy_1(bool checkApp, int type, int checkUpdate)
    {
        SVersionVar.SetApolloEnv(type);
        StartCoroutine(RunUpdate(checkApp));
    }

    private IEnumerator RunUpdate(bool checkApp)
    {
        yield return null;
        string installed = PlayerPrefs.GetString(ResVersionKey, MonoSingleton<Boot>.GetInstance().AppVersion);
        string newer = ApolloUpdate.CheckVersion(installed, checkApp);
        if (newer != null)
        {
            ApolloUpdate.Apply(newer);
            PlayerPrefs.SetString(ResVersionKey, newer);
            bCleanResCache = true;
        }
        FinishUpdate();
    }

    /// <summary>Records the versions the update finished for, marks it done, calls back and signs in.</summary>
    private void FinishUpdate()
    {
        Boot boot = MonoSingleton<Boot>.GetInstance();
        Directory.CreateDirectory(Application.persistentDataPath);
        XmlDocument doc = new XmlDocument();
        XmlElement cfg = doc.CreateElement("UpdateCfg");
        cfg.SetAttribute("version", boot.AppVersion);
        doc.AppendChild(cfg);
        doc.Save(PersistentFile(UpdateCfgFile));
        PlayerPrefs.SetString("AppVersion", boot.AppVersion);
        PlayerPrefs.SetString("ApkBuildVersion", boot.BuildVersion);
        onFinishUpdate();
        if (mCallback != null)
        {
            mCallback();
        }
        // Signs in now, as the launch screen does at once when there is no update check.
        Singleton<OnlineModule>.GetInstance().Login(null, null);
    }

    /// <summary>
    /// The game is ready to log in: the flow's callback is let go, so it cannot run again, and the
    /// update screen is put away.
    /// </summary>
    public void Done()
    {
        mCallback = null;
        if (MonoSingleton<UICommonManager>.GetInstance().mGameUpdateControl != null)
        {
            MonoSingleton<UICommonManager>.GetInstance().mGameUpdateControl.Hide();
        }
    }

    /// <summary>
    /// Ends the update flow as done, so that the game may be entered.
    /// </summary>
    public void onFinishUpdate()
    {
        MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
