using Assets.Scripts.Common;

/// <summary>The limited-time draw: whether it is open, the draws left and when it ends.</summary>
public class LimitedTimeSweepstakesMgr : MonoSingleton<LimitedTimeSweepstakesMgr>
{
    public bool isOpen;
    public ushort leftCount;
    /// <summary>Seconds since 1970.</summary>
    public ulong endTime;

    /// <summary>The state the login reply gives.</summary>
    public void InitFirstInfo(bool open, ushort drawsLeft, ulong endTimeSec)
    {
        isOpen = open;
        leftCount = drawsLeft;
        endTime = endTimeSec;
    }
}
