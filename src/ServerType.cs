using UnityEngine;

/// <summary>
/// Which servers this build talks to and how it starts, read from the ServerType setting
/// (Resources/Config/ServerType, `name = value` lines): type (0 release, 1 staging), checkUpdate
/// (0, 2, 3: run the update check with that strategy; 1: no update check), autoLogin (1: log in
/// again with the last account) and recordLoginServer (1: remember the last server).
/// </summary>
public class ServerType
{
    private const string SettingPath = "Config/ServerType";

    public int type;
    public int checkUpdate;
    public int autoLogin;
    public int recordLoginServer;

    /// <summary>The setting, or null when the build has none.</summary>
    public static ServerType GetServerType()
    {
        TextAsset setting = Resources.Load(SettingPath, typeof(TextAsset)) as TextAsset;
        if (setting == null)
        {
            return null;
        }
        ServerType serverType = new ServerType();
        foreach (string line in setting.text.Split('\n'))
        {
            string[] pair = line.Split('=');
            if (pair.Length != 2)
            {
                continue;
            }
            int value = int.Parse(pair[1].Trim());
            switch (pair[0].Trim())
            {
                case "type": serverType.type = value; break;
                case "checkUpdate": serverType.checkUpdate = value; break;
                case "autoLogin": serverType.autoLogin = value; break;
                case "recordLoginServer": serverType.recordLoginServer = value; break;
            }
        }
        return serverType;
    }
}
