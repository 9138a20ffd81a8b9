// Stand-in for the MSDK sign-in platform (WGPlatform). It signs in whatever account it is given;
// with no account it signs in the device's guest account, made once per install. Binding and
// restoring through an SNS or a mail use the accounts the host or a test sets (SnsAccount,
// MailAccount); a restored account becomes the device's account.
using System;
using UnityEngine;

public class WgPlatform
{
    /// <summary>The platform as an object, for the callers that reach it through Instance.</summary>
    public static readonly WgPlatform Instance = new WgPlatform();

    /// <summary>The result of the last sign-in (its open id), or null when no account is signed in.</summary>
    public WgAuthRet AuthRet
    {
        get
        {
            if (OpenId == null)
            {
                return null;
            }
            WgAuthRet ret = new WgAuthRet();
            ret.OpenID = OpenId;
            return ret;
        }
    }

    private const string GuestKey = "MSDK_GUEST_OPENID";

    public static bool isReadyLogin;

    public static string QqAppId;

    /// <summary>The open id of the signed-in account, or null.</summary>
    public static string OpenId { get; private set; }

    public static string WGLogin(string uin, string pwd)
    {
        if (string.IsNullOrEmpty(uin))
        {
            uin = PlayerPrefs.GetString(GuestKey);
            if (string.IsNullOrEmpty(uin))
            {
                uin = "guest-" + Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(GuestKey, uin);
            }
        }
        OpenId = uin;
        return OpenId;
    }

    public static void WGLogout()
    {
        OpenId = null;
    }

    /// <summary>The SDK was started (WGInit).</summary>
    public static bool IsInitialized { get; private set; }

    /// <summary>Starts the SDK; the game calls it once when the launch screen opens.</summary>
    public static void WGInit()
    {
        IsInitialized = true;
    }

    /// <summary>
    /// The account the player signs in with on the SNS's own page (set by the host or a test);
    /// null: the player closes the page.
    /// </summary>
    public static string SnsAccount;

    /// <summary>
    /// The game account (open id) the player's restore mail names (set by the host or a test);
    /// null: no mail is used.
    /// </summary>
    public static string MailAccount;

    private const string SnsKeyPrefix = "MSDK_SNS_";

    /// <summary>Binds the signed-in account to SnsAccount, so it can be restored from it later.</summary>
    public static bool WGBindSNS()
    {
        if (OpenId == null || string.IsNullOrEmpty(SnsAccount))
        {
            return false;
        }
        PlayerPrefs.SetString(SnsKeyPrefix + SnsAccount, OpenId);
        return true;
    }

    /// <summary>
    /// Makes the account bound to SnsAccount this device's account and signs it in; false when
    /// SnsAccount is bound to none.
    /// </summary>
    public static bool WGRestoreFromSNS()
    {
        if (string.IsNullOrEmpty(SnsAccount))
        {
            return false;
        }
        return Restore(PlayerPrefs.GetString(SnsKeyPrefix + SnsAccount));
    }

    /// <summary>Makes the account MailAccount names this device's account and signs it in.</summary>
    public static bool WGRestoreFromMail()
    {
        return Restore(MailAccount);
    }

    private static bool Restore(string openId)
    {
        if (string.IsNullOrEmpty(openId))
        {
            return false;
        }
        PlayerPrefs.SetString(GuestKey, openId);
        OpenId = openId;
        return true;
    }
}

/// <summary>What a sign-in gives back: the open id of the account.</summary>
public class WgAuthRet
{
    public string OpenID;
}
