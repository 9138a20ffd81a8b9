using Assets.Scripts.Common;
using PkgCS;

/// <summary>The activity store's traffic with the game server.</summary>
public static class ActivityStoreNetwork
{
    /// <summary>Asks whether the activity store is open; the answer goes to ActivityStoreManager.isStoreOpen.</summary>
    public static void ReqActivityStoreOpenCfg()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ACTIVITY_STORE_OPEN_CFG_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnActivityStoreOpenCfgRes);
    }

    private static void OnActivityStoreOpenCfgRes(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_ACTIVITY_STORE_OPEN_CFG_RES
            && msg.stBody.stCSActivityStoreOpenCfgRes != null && msg.stBody.stCSActivityStoreOpenCfgRes.iResult == 0)
        {
            Singleton<ActivityStoreManager>.GetInstance().isStoreOpen = msg.stBody.stCSActivityStoreOpenCfgRes.bOpen != 0;
        }
    }
}
