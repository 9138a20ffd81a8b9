using Assets.Scripts.Common;

/// <summary>The player's sign-in: the open id of the account signed in on the platform.</summary>
public class AuthManager : Singleton<AuthManager>
{
    /// <summary>The signed-in account's open id, or null before sign-in.</summary>
    public string OpenID
    {
        get { return WgPlatform.OpenId; }
    }
}
