using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The log kept while the game runs for looking at a device's update steps: the last lines stay
/// in memory (Lines) and each is written to the engine's error log too.
/// </summary>
public static class RealTimeLog
{
    private const int MaxLines = 100;

    /// <summary>The last MaxLines lines, oldest first.</summary>
    public static readonly List<string> Lines = new List<string>();

    public static void LogError(string message)
    {
        if (Lines.Count >= MaxLines)
        {
            Lines.RemoveAt(0);
        }
        Lines.Add(message);
        Debug.LogError(message);
    }
}
