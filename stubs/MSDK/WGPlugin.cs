// Stand-in for the MSDK device plugin (WGPlugin): it answers for the device this runs on.
using System;

public static class WGPlugin
{
    /// <summary>The memory the device has free, in MB.</summary>
    public static long WGGetAvaMemory()
    {
        GCMemoryInfo info = GC.GetGCMemoryInfo();
        return (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / (1024 * 1024);
    }
}
