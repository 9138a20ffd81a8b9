using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The tips shown when a guild operation is refused, by the client's own checks or by the server.
/// The text of a refusal comes from the Localization key named like its error code.
/// </summary>
public static class FamilyMessage
{
    /// <summary>
    /// A member operation (mute, hand over, remove) was refused: enterCode (a FAMILY_ENTER_CODE)
    /// is the check it failed at, errorCode (a MANAGE_FAMILY_MEMBER_ERRORCODE) the reason shown.
    /// </summary>
    public static void ShowMemberManageResult(byte enterCode, byte errorCode)
    {
        if (errorCode == (byte)MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_SUCCESS)
        {
            return;
        }
        ssLogger.Log("FamilyMessage: member operation refused at " + (FAMILY_ENTER_CODE)enterCode + ": " + (MANAGE_FAMILY_MEMBER_ERRORCODE)errorCode);
        ShowTip(((MANAGE_FAMILY_MEMBER_ERRORCODE)errorCode).ToString());
    }

    /// <summary>Setting a member's rank was refused; errorCode is a MANAGE_FAMILY_POSITION_ERRORCODE.</summary>
    public static void ShowSetPositionResult(byte errorCode)
    {
        if (errorCode == (byte)MANAGE_FAMILY_POSITION_ERRORCODE.MFP_SUCCESS)
        {
            return;
        }
        ShowTip(((MANAGE_FAMILY_POSITION_ERRORCODE)errorCode).ToString());
    }

    /// <summary>
    /// A building operation (opType a FAMILY_BUILD_OP_TYPE) was answered: a refusal shows the tip
    /// of its code (Localization key FAMILY_BUILD_RESULT_&lt;code&gt;).
    /// </summary>
    public static void ShowUpgradeBuildingResult(int result, byte opType)
    {
        if (result == 0)
        {
            return;
        }
        ssLogger.Log("FamilyMessage: building " + (FAMILY_BUILD_OP_TYPE)opType + " refused: " + result);
        ShowTip("FAMILY_BUILD_RESULT_" + result);
    }

    /// <summary>
    /// A red packet send was answered: success names the kind sent (FAMILY_GIFT_SEND_SUCCESS), a
    /// refusal shows its code (FAMILY_GIFT_SEND_FAIL). data is the kind, or null if it is unknown.
    /// </summary>
    public static void ShowGiftSentResult(int result, CSFamilyRedPacketData data)
    {
        if (result == 0)
        {
            string name = data != null ? StringHelper.BytesToString(data.szName) : string.Empty;
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_GIFT_SEND_SUCCESS", name));
            return;
        }
        ssLogger.Log("FamilyMessage: red packet " + (data != null ? data.dwID.ToString() : "?") + " not sent: " + result);
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_GIFT_SEND_FAIL", result));
    }

    private static void ShowTip(string key)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get(key));
    }
}
