using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// Awakening (Juexing) of heroes: sends the awakening requests and tells the screens how they went.
/// </summary>
public class JuexingManager : MonoSingleton<JuexingManager>
{
    public delegate void IntDelegate(int val);

    public delegate void VoidDelegate();

    /// <summary>An item exchange failed; the argument is the server's result code, or -1 when no reply came.</summary>
    public event JuexingManager.IntDelegate onExchangeErrorEvent;

    public event JuexingManager.VoidDelegate onExchangeSuccessEvent;

    private uint mLeftDiamondUpgradeCount;

    /// <summary>
    /// How many diamond upgrades the player may still do (given by the login reply).
    /// </summary>
    public void SetLeftDiamondUpgradeCount(uint count)
    {
        mLeftDiamondUpgradeCount = count;
    }

    /// <summary>
    /// Asks the server to turn awakening pieces into num items.
    /// </summary>
    public void RequestDoItemExchange(ushort num)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_JUEXING_REQ);
        msg.stBody.stCSJuexingReq.bOperation = (byte)EJuexingOperationDef.EJuexingOperationDef_ITEM_EXCHANGE;
        msg.stBody.stCSJuexingReq.wExchangeNum = num;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnItemExchangeRes);
    }

    private void OnItemExchangeRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSJuexingRsp)
        {
            ssLogger.LogError(string.Format("Juexing exchange request failed: {0}", result));
            if (onExchangeErrorEvent != null)
            {
                onExchangeErrorEvent(-1);
            }
            return;
        }
        CSJuexingRsp res = msg.stBody.stCSJuexingRsp;
        if (res.iResult != 0)
        {
            if (onExchangeErrorEvent != null)
            {
                onExchangeErrorEvent(res.iResult);
            }
            return;
        }
        if (onExchangeSuccessEvent != null)
        {
            onExchangeSuccessEvent();
        }
    }
}
