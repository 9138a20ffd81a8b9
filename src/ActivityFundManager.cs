/*
 * Asks the game server two separate questions about growth funds and keeps each answer on the
 * singleton: whether any fund has something to collect, and which funds are on offer. Each request
 * gives SSNetwork its own reply handler. A reply that fails a check leaves the earlier value in
 * place.
 */
using Assets.Scripts.Common;
using PkgCS;

/// <summary>The growth funds: which are on offer, and whether one has something to collect.</summary>
public class ActivityFundManager : Singleton<ActivityFundManager>
{
    /// <summary>A fund has something to collect (its button shows a red dot).</summary>
    public bool hasRedFlag;

    public ListView<CSActivityFund> fundList = new ListView<CSActivityFund>();

    public void ReqActivityFundRedFlag()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ACTIVITY_FUND_RED_FLAG_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnActivityFundRedFlagRes);
    }

    public void ReqActivityFundConf()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ACTIVITY_FUND_CONF_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnActivityFundConfRes);
    }

    private void OnActivityFundRedFlagRes(CSMsgResult result, CSPKG msg)
    {
        // A reply counts only if the transport succeeded, the header names the matching reply
        // command and the body reports result 0. Otherwise hasRedFlag keeps its old value.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_ACTIVITY_FUND_RED_FLAG_RES
            && msg.stBody.stCSActivityFundRedFlagRes != null && msg.stBody.stCSActivityFundRedFlagRes.iResult == 0)
        {
            hasRedFlag = msg.stBody.stCSActivityFundRedFlagRes.bRedFlag != 0;
        }
    }

    private void OnActivityFundConfRes(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_ACTIVITY_FUND_CONF_RES
            && msg.stBody.stCSActivityFundConfRes != null && msg.stBody.stCSActivityFundConfRes.iResult == 0)
        {
            // The list is cleared before it is refilled, so it holds only the latest reply's funds
            // and does not merge them with earlier ones.
            fundList.Clear();
            fundList.AddRange(msg.stBody.stCSActivityFundConfRes.astFund);
        }
    }
}
