using UnityEngine;

/// <summary>The game's log, written through the engine's Debug log.</summary>
public static class ssLogger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
