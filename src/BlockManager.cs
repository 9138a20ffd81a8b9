/*
 * Keeps the role's block list in step with the server. Each request builds a CSPKG, sends it
 * through SSNetwork and handles the reply in a callback. A reply counts only when the transport
 * succeeded, its body is present and iResult is 0; otherwise it is logged and blockList is left as
 * it was. The list reply replaces blockList and runs the stored onDone without raising
 * onBlockdChanged, while add and remove replies edit blockList and raise it.
 */
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The role's block list: asks the server for it, adds and removes blocked players, and tells
/// onBlockdChanged listeners whenever the list changes.
/// </summary>
public class BlockManager : Singleton<BlockManager>
{
    public delegate void BlockChangedDelegate();

    public event BlockChangedDelegate onBlockdChanged;

    public ListView<Block> blockList = new ListView<Block>();

    /// <summary>
    /// Only the latest onDone of each kind is kept and never cleared, so a second request sent
    /// before the first reply replaces it, and both replies then run the newer one.
    /// </summary>
    private EventDelegate mListDone;
    private EventDelegate mRemoveDone;

    /// <summary>Asks for the whole list; onDone runs once it has been replaced.</summary>
    public void RequestBlockList(EventDelegate onDone)
    {
        mListDone = onDone;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_BLOCK_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBlockListRes);
    }

    public void RequestAddBlock(string openID, ulong code)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_BLOCK_ADD_REQ);
        msg.stBody.stCSBlockAddReq.szOpenID = StringHelper.StringToUTF8Bytes(openID);
        msg.stBody.stCSBlockAddReq.ullRoleID = code;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBlockAddRes);
    }

    /// <summary>Takes the player off the list; onDone (may be null) runs on success.</summary>
    public void RequestRemoveBlock(string openID, ulong code, EventDelegate onDone)
    {
        mRemoveDone = onDone;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_BLOCK_REMOVE_REQ);
        msg.stBody.stCSBlockRemoveReq.szOpenID = StringHelper.StringToUTF8Bytes(openID);
        msg.stBody.stCSBlockRemoveReq.ullRoleID = code;
        // The lambda captures openID and code, so the reply handler removes the entry the request
        // named rather than reading ids from the reply.
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            OnBlockRemoveRes(result, res, openID, code);
        });
    }

    private void OnBlockListRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSBlockListRes)
        {
            ssLogger.LogError(string.Format("Block list request failed: {0}", result));
            return;
        }
        CSBlockListRes res = msg.stBody.stCSBlockListRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Block list request failed, code:{0}", res.iResult));
            return;
        }
        // Cleared before filling, so a reply whose astBlockList is null leaves an empty list
        // rather than the old one.
        blockList.Clear();
        if (null != res.astBlockList)
        {
            for (int i = 0; i < res.astBlockList.Length; i++)
            {
                blockList.Add(ToBlock(res.astBlockList[i]));
            }
        }
        if (null != mListDone)
        {
            mListDone.Execute();
        }
    }

    private void OnBlockAddRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSBlockAddRes)
        {
            ssLogger.LogError(string.Format("Block request failed: {0}", result));
            return;
        }
        CSBlockAddRes res = msg.stBody.stCSBlockAddRes;
        if (res.iResult != 0 || null == res.stBlock)
        {
            ssLogger.LogError(string.Format("Block request failed, code:{0}", res.iResult));
            return;
        }
        Block block = ToBlock(res.stBlock);
        // Drops any entry with the same openID and code first, so blocking a player already on the
        // list leaves one entry for them, now at the end.
        RemoveFromList(block.openID, block.code);
        blockList.Add(block);
        NotifyChanged();
    }

    /// <summary>On success the player unblocked leaves the list.</summary>
    private void OnBlockRemoveRes(CSMsgResult result, CSPKG msg, string openID, ulong code)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSBlockRemoveRes)
        {
            ssLogger.LogError(string.Format("Unblock request failed: {0}", result));
            return;
        }
        CSBlockRemoveRes res = msg.stBody.stCSBlockRemoveRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Unblock request failed, code:{0}", res.iResult));
            return;
        }
        RemoveFromList(openID, code);
        NotifyChanged();
        if (null != mRemoveDone)
        {
            mRemoveDone.Execute();
        }
    }

    private void RemoveFromList(string openID, ulong code)
    {
        // Walks backwards so RemoveAt does not shift entries not yet checked, and removes every
        // match: a list [A, B, A] with A's ids ends as [B].
        for (int i = blockList.Count - 1; i >= 0; i--)
        {
            if (blockList[i].openID == openID && blockList[i].code == code)
            {
                blockList.RemoveAt(i);
            }
        }
    }

    private void NotifyChanged()
    {
        if (null != onBlockdChanged)
        {
            onBlockdChanged();
        }
    }

    /// <summary>
    /// szPortrait becomes iconUrl and dwFightValue becomes battlePower; the byte fields are turned
    /// into strings with StringHelper.
    /// </summary>
    private static Block ToBlock(CSBlockInfo info)
    {
        Block block = new Block();
        block.openID = StringHelper.BytesToString(info.szOpenID);
        block.code = info.ullRoleID;
        block.roleName = StringHelper.BytesToString(info.szRoleName);
        block.iconUrl = StringHelper.BytesToString(info.szPortrait);
        block.battlePower = info.dwFightValue;
        block.faceFrameID = info.dwFaceFrameID;
        block.profession = info.dwProfession;
        block.level = info.dwLevel;
        return block;
    }
}
