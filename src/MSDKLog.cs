using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// The log the sign-in platform keeps of the game's start and login steps. The stand-in keeps the
/// lines (and writes them to the game log).
/// </summary>
public class MSDKLog : Singleton<MSDKLog>
{
    public enum LogLevel
    {
        Info,
        Error,
    }

    public enum LogType
    {
        /// <summary>Steps of the role login.</summary>
        Login,
        /// <summary>Steps of loading the game's resources.</summary>
        LOAD_RES_TYPE,
    }

    public List<string> lines = new List<string>();

    /// <summary>Logs the text (a format string when args are given).</summary>
    public void AddLog(LogLevel level, LogType type, string text, params object[] args)
    {
        string line = level + " " + type + " " + (args.Length > 0 ? string.Format(text, args) : text);
        lines.Add(line);
        ssLogger.Log(line);
    }
}
