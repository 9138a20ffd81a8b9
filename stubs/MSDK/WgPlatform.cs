// Stand-in for the MSDK sign-in platform (WGPlatform). It signs in whatever account it is given;
// with no account it signs in the device's guest account, made once per install.
using System;
using UnityEngine;

public static class WgPlatform
{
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
