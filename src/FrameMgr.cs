using Assets.Scripts.Common;
using PkgCS;

/// <summary>The portrait frame the leader shows.</summary>
public class FrameMgr : Singleton<FrameMgr>
{
    public uint currentFrameIconID;

    /// <summary>Takes the frame from the leader's (first) attribute entry.</summary>
    public void RefreshFrameInfo(RoleAttrPile pile)
    {
        if (pile != null && pile.astInfo.Length > 0 && pile.astInfo[0] != null)
        {
            currentFrameIconID = pile.astInfo[0].dwFrameIconID;
        }
    }
}
