using Assets.Scripts.Common;

/// <summary>
/// Detail levels chosen for the device: the scene and character LODs (0 is full detail, higher
/// numbers drop effects and use lighter models) and the device class the game recommends.
/// </summary>
public class QualityMgr : Singleton<QualityMgr>
{
    /// <summary>Device classes; FamilyMapManager shifts them by one to index its display limits.</summary>
    public enum DeviceLevel
    {
        LowestEnd = -1,
        LowEnd = 0,
        MediumEnd = 1,
        HighEnd = 2
    }

    public static int SceneLOD = 0;

    public static int CharacterLOD = 0;

    public DeviceLevel recommendDeviceLevel = DeviceLevel.HighEnd;

    /// <summary>
    /// Whether the shared resource bundles are loaded before sign-in. Only devices above the
    /// lowest class have the memory to hold them that early.
    /// </summary>
    public bool IsPreloadResBeforeAuth()
    {
        return recommendDeviceLevel > DeviceLevel.LowestEnd;
    }
}
