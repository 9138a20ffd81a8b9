using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The UI shared by every screen: message boxes and tips. Each control is loaded from its prefab
/// the first time it is asked for.
/// </summary>
public class UICommonManager : UIManager<UICommonManager>
{
    public UIMessageBoxControl mMessageBoxControl;
    public UIBubbleLoopTipsControl mBubbleLoopTipsControl;
    public UIScreenLockControl mScreenLockControl;
    public UIStatusTipsControl mStatusTipsControl;
    public UIHallRankFriendDetailPanel mHallRankFriendDetailPanel;

    public UIMessageBoxControl messageBoxControl
    {
        get
        {
            if (mMessageBoxControl == null)
            {
                RegisterControl(ref mMessageBoxControl, "UIPrefabs/Common/UIMessageBoxControl");
            }
            return mMessageBoxControl;
        }
    }

    public UIBubbleLoopTipsControl bubbleLoopTipsControl
    {
        get
        {
            if (mBubbleLoopTipsControl == null)
            {
                RegisterControl(ref mBubbleLoopTipsControl, "UIPrefabs/Common/UIBubbleLoopTipsControl");
            }
            return mBubbleLoopTipsControl;
        }
    }

    public UIStatusTipsControl statusTipsControl
    {
        get
        {
            if (mStatusTipsControl == null)
            {
                RegisterControl(ref mStatusTipsControl, "UIPrefabs/Common/UIStatusTipsControl");
            }
            return mStatusTipsControl;
        }
    }

    public UIScreenLockControl screenLockControl
    {
        get
        {
            if (mScreenLockControl == null)
            {
                RegisterControl(ref mScreenLockControl, "UIPrefabs/Common/UIScreenLockControl");
            }
            return mScreenLockControl;
        }
    }

    public UIHallRankFriendDetailPanel hallRankFriendDetailPanel
    {
        get
        {
            if (mHallRankFriendDetailPanel == null)
            {
                RegisterControl(ref mHallRankFriendDetailPanel, "UIPrefabs/Friend/UIHallRankFriendDetailPanel");
            }
            return mHallRankFriendDetailPanel;
        }
    }
}
