using System;

/// <summary>
/// The game's clock. The server tells the game its time (SetServerTime); between two such times
/// the device clock runs on from the offset last seen. Until the server has told it, the game
/// uses the device clock.
/// </summary>
public class HeartBeat
{
    private static HeartBeat s_instance;

    // Server time minus device time, in seconds, as of the last time the server gave.
    private long mServerOffset;

    public static HeartBeat Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new HeartBeat();
            }
            return s_instance;
        }
    }

    /// <summary>Now on the server, in seconds since 1970 (UTC).</summary>
    public ulong CurrentServerSec
    {
        get { return (ulong)(DeviceSec() + mServerOffset); }
    }

    /// <summary>Now on the server, shifted into the local time zone (seconds since 1970).</summary>
    public ulong CurrentServerLocalSec
    {
        get { return (ulong)((long)CurrentServerSec + GetLocalTimeDelta()); }
    }

    /// <summary>The server's time (seconds since 1970, UTC) as a package from the server gives it.</summary>
    public void SetServerTime(ulong serverSec)
    {
        mServerOffset = (long)serverSec - DeviceSec();
    }

    /// <summary>The local time zone's offset from UTC, in seconds (east is positive).</summary>
    public int GetLocalTimeDelta()
    {
        return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
    }

    /// <summary>Seconds until the daily refresh, at the next local midnight of the server's time.</summary>
    public uint GetDailyFreshLeftTime()
    {
        ulong passedToday = CurrentServerLocalSec % 86400;
        return (uint)(86400 - passedToday);
    }

    private static long DeviceSec()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
