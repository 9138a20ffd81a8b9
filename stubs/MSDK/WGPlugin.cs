// Stand-in for the MSDK device plugin (WGPlugin): it answers for the device this runs on. The
// store review prompt is not shown; each call is recorded (PingJiaPrompts) for tests to read.
using System;
using System.Collections.Generic;

public static class WGPlugin
{
    /// <summary>The memory the device has free, in MB.</summary>
    public static long WGGetAvaMemory()
    {
        GCMemoryInfo info = GC.GetGCMemoryInfo();
        return (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / (1024 * 1024);
    }

    /// <summary>Every review prompt asked for, in order: [title, body].</summary>
    public static readonly List<string[]> PingJiaPrompts = new List<string[]>();

    /// <summary>Asks the device to show the store's review prompt with this title and body.</summary>
    public static void OpenPingJia(string title, string body)
    {
        PingJiaPrompts.Add(new string[] { title, body });
    }
}
