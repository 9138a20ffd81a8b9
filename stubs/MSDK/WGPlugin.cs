// Stand-in for the MSDK device plugin (WGPlugin): it answers for the device this runs on. The
// store review prompt and toasts are not shown; each is recorded (PingJiaPrompts, Toasts) for tests
// to read.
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

    /// <summary>Every toast the game asked the device to show, in order.</summary>
    public static readonly List<string> Toasts = new List<string>();

    /// <summary>Shows a short message over the game (the device's toast).</summary>
    public static void ToastMessage(string message)
    {
        Toasts.Add(message);
    }

    /// <summary>The device's answer to the contacts permission; granted unless a test refuses it.</summary>
    public static bool ContactPermissionGranted = true;

    /// <summary>Whether the game may read the contacts (the SNS and mail restore need it).</summary>
    public static bool CheckContactPermission()
    {
        return ContactPermissionGranted;
    }

    /// <summary>Every review prompt asked for, in order: [title, body].</summary>
    public static readonly List<string[]> PingJiaPrompts = new List<string[]>();

    /// <summary>Asks the device to show the store's review prompt with this title and body.</summary>
    public static void OpenPingJia(string title, string body)
    {
        PingJiaPrompts.Add(new string[] { title, body });
    }
}
