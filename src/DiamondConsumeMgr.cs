using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// Spends diamonds on what a screen asks for (gold, a summon beast level ...) through the server,
/// and keeps today's purchases left: coin purchases and the tries left at each hard dungeon.
/// </summary>
public class DiamondConsumeMgr : Singleton<DiamondConsumeMgr>
{
    /// <summary>Called after the server took the diamonds, with what was bought and its parameters.</summary>
    public delegate void ConsumeDelegate(DiamondConsumeType type, ulong[] param);

    /// <summary>The tries left at each hard dungeon, by dungeon id.</summary>
    public Dictionary<uint, DougeonTryTimesItem> mHardDungeonTryTimesDic = new Dictionary<uint, DougeonTryTimesItem>();

    private uint mBuyCoinLeftTimes;

    /// <summary>Whether gold can still be bought with diamonds today.</summary>
    public bool CanBuyCoin
    {
        get
        {
            return mBuyCoinLeftTimes > 0;
        }
    }

    /// <summary>After login: asks the server for today's purchases left.</summary>
    public void OnLoginFinish()
    {
        mHardDungeonTryTimesDic.Clear();
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DIAMOND_CONSUME_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnConsumeInfoRes);
    }

    private void OnConsumeInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSDiamondConsumeInfoRes == null)
        {
            ssLogger.LogError(string.Format("Diamond consume info request failed: {0}", result));
            return;
        }
        CSDiamondConsumeInfoRes res = msg.stBody.stCSDiamondConsumeInfoRes;
        if (res.iResult != 0)
        {
            return;
        }
        mBuyCoinLeftTimes = res.dwBuyCoinLeftTimes;
        for (int i = 0; i < res.astHardDungeonTryTimes.Length; i++)
        {
            DougeonTryTimesItem item = res.astHardDungeonTryTimes[i];
            if (item != null)
            {
                mHardDungeonTryTimesDic[item.wDougeonID] = item;
            }
        }
    }

    /// <summary>The tries left at a hard dungeon, or null when none were bought or given.</summary>
    public DougeonTryTimesItem GetHardDungeonTryTimes(uint dungeonId)
    {
        DougeonTryTimesItem item;
        mHardDungeonTryTimesDic.TryGetValue(dungeonId, out item);
        return item;
    }

    /// <summary>
    /// Asks the server to spend diamonds on type; callback (may be null) is told, with param, once it
    /// did. A refusal is told with [DiamondConsumeFail].
    /// </summary>
    public void Consume(DiamondConsumeType type, ConsumeDelegate callback, params ulong[] param)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DIAMOND_CONSUME_REQ);
        msg.stBody.stCSDiamondConsumeReq.bType = (byte)type;
        msg.stBody.stCSDiamondConsumeReq.aullParam = param == null ? new ulong[0] : param;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            OnConsumeRes(type, callback, param, result, res);
        });
    }

    private void OnConsumeRes(DiamondConsumeType type, ConsumeDelegate callback, ulong[] param, CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSDiamondConsumeRes == null)
        {
            ssLogger.LogError(string.Format("Diamond consume request failed: {0}", result));
            return;
        }
        CSDiamondConsumeRes res = msg.stBody.stCSDiamondConsumeRes;
        mBuyCoinLeftTimes = res.dwBuyCoinLeftTimes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondConsumeFail", res.iResult));
            return;
        }
        if (callback != null)
        {
            callback(type, param);
        }
    }
}
