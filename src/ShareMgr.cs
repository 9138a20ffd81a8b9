using Assets.Scripts.Common;
using PkgCS;

/// <summary>Sends the game's shares (invites, got-awards images) to the platform's share service.</summary>
public class ShareMgr : Singleton<ShareMgr>
{
    /// <summary>
    /// Shares to the platform scene (title, desc and imgPath may be null); false when nothing was
    /// sent (the account cannot share).
    /// </summary>
    public bool DoShare(ShareLogicType logicType, string title, string desc, WgShareMgr.ShareScene scene, ShareTag tag, ShareAct act, ShareExt ext, string imgPath)
    {
        bool sent = WgShareMgr.Share(logicType.ToString(), scene, title, desc, imgPath, tag.ToString(), act.ToString(), ext.ToString());
        if (!sent)
        {
            ssLogger.Log("share not sent: " + logicType);
        }
        return sent;
    }
}
