// Stand-in for the MSDK sign-in platform (WGPlatform). It signs in whatever account it is given;
// with no account it signs in the device's guest account, made once per install.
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
}

/// <summary>What a sign-in gives back: the open id of the account.</summary>
public class WgAuthRet
{
    public string OpenID;
}
