/// <summary>The signed-in account as its friends see it: its portrait.</summary>
public class PlayerSocialAccount
{
    /// <summary>The portrait URL the server gave at role login.</summary>
    public string iconUrl;
}
