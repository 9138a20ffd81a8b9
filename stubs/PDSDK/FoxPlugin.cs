// Stand-in for the PD.SDK analytics plugin (FoxPlugin). Nothing is sent anywhere: each session
// start the game reports is counted (SessionStarts) for tests to read.
public static class FoxPlugin
{
    /// <summary>How many sessions the game reported as started.</summary>
    public static int SessionStarts;

    /// <summary>Reports that a play session started (the launch screen opened).</summary>
    public static void sendStartSession()
    {
        SessionStarts++;
    }
}
