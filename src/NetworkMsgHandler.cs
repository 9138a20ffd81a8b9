using Assets.Scripts.Common;

/// <summary>Handles the error codes any reply may carry.</summary>
public static class NetworkMsgHandler
{
    /// <summary>The result code of a reply refused because the account is blocked.</summary>
    public const int AccountBlockedResult = 10010;

    /// <summary>
    /// Whether the reply was refused because the account is blocked; if so, the player is told,
    /// and the caller shows nothing more.
    /// </summary>
    public static bool CheckAccountBlocked(int result)
    {
        if (result != AccountBlockedResult)
        {
            return false;
        }
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("AccountBlocked"));
        return true;
    }

    /// <summary>Tells the player a request failed, with the error code the reply carried.</summary>
    public static void ShowErrorTip(CommErrCode code)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NetworkErrorCode", (int)code));
    }
}
