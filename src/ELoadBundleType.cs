/// <summary>How an asset bundle is loaded.</summary>
public enum ELoadBundleType
{
    /// <summary>From the assets shipped with the game.</summary>
    Resource,
    SYNC,
    SYNC_UNTIL_LOADED,
    Async,
}
