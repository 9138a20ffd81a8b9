using Assets.Scripts.Common;

/// <summary>The player's sign-in: the account signed in on the platform, and binding it to an SNS
/// account or bringing it back from one or from a mail.</summary>
public class AuthManager : Singleton<AuthManager>
{
    /// <summary>The signed-in account's open id, or null before sign-in.</summary>
    public string OpenID
    {
        get { return WgPlatform.OpenId; }
    }

    /// <summary>Starts the sign-in SDK (MSDK); the launch screen calls it when it opens.</summary>
    public void InitIMSDK()
    {
        WgPlatform.WGInit();
    }

    /// <summary>Binds the signed-in account to the player's SNS account, so it can be restored from it.</summary>
    public void BindSNS()
    {
        if (!WgPlatform.WGBindSNS())
        {
            ssLogger.LogWarning("AuthManager.BindSNS: nothing bound");
        }
    }

    /// <summary>Brings back the account bound to the player's SNS account and signs it in.</summary>
    public void RestoreFromSNS()
    {
        if (WgPlatform.WGRestoreFromSNS())
        {
            Singleton<OnlineModule>.GetInstance().Login(null, null);
        }
    }

    /// <summary>Brings back the account named in the player's restore mail and signs it in.</summary>
    public void RestoreFromMail()
    {
        if (WgPlatform.WGRestoreFromMail())
        {
            Singleton<OnlineModule>.GetInstance().Login(null, null);
        }
    }
}
