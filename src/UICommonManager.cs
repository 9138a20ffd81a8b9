/*
 * Keeps one reference to each shared control and hands it out through a getter. While the field is
 * null, the getter passes the field by ref with its prefab path to RegisterControl from the
 * UIManager base, then returns whatever the field holds. Nothing is loaded up front: a control not
 * yet asked for stays null, and a field already set, for instance in the inspector, is returned as
 * is. Each getter touches only its own field, so controls are registered independently and in
 * whatever order screens ask for them.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The UI shared by every screen: message boxes and tips. Each control is loaded from its prefab
/// the first time it is asked for.
/// </summary>
public class UICommonManager : UIManager<UICommonManager>
{
    /// <summary>
    /// Public so they can be assigned beforehand; each is also the cache its getter checks, so an
    /// assigned one never reaches RegisterControl.
    /// </summary>
    public UIMessageBoxControl mMessageBoxControl;
    public UIBubbleLoopTipsControl mBubbleLoopTipsControl;
    public UIScreenLockControl mScreenLockControl;
    public UIStatusTipsControl mStatusTipsControl;
    public UIHallRankFriendDetailPanel mHallRankFriendDetailPanel;
    public UINoticeBoxControl mNoticeBoxControl;
    public UIGameUpdateControl mGameUpdateControl;
    public UICommonRuleControl mCommonRuleControl;
    public UIBubbleTipsControl mBubbleTipsControl;
    public UIPressTipControl mPressTipControl;
    public UIItemTipsControl mItemTipsControl;
    public UILevelUpControl mLevelUpControl;
    public UIQuickenUpgradePanel mQuickenUpgradePanel;
    public UIFamilyDetailComplaintControl mFamilyDetailComplaintControl;
    public UIChatRoomControl mChatRoomControl;

    /// <summary>The angle (degrees, mod 360) the area map was last turned to; the guide sets it.</summary>
    public float lastAreaMapRotateAngle;

    /// <summary>
    /// All getters share this shape: a null check, one RegisterControl call, then the field. Adding
    /// a control means adding a field, a prefab path and a getter like this.
    /// </summary>
    public UIMessageBoxControl messageBoxControl
    {
        get
        {
            if (mMessageBoxControl == null)
            {
                // The field goes by ref so RegisterControl can assign it; if it is still null
                // afterwards, this getter returns null and the next access calls RegisterControl
                // again.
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
                // This path and the family complaint one point outside UIPrefabs/Common, into the
                // Friend and Family folders.
                RegisterControl(ref mHallRankFriendDetailPanel, "UIPrefabs/Friend/UIHallRankFriendDetailPanel");
            }
            return mHallRankFriendDetailPanel;
        }
    }

    public UINoticeBoxControl noticeBoxControl
    {
        get
        {
            if (mNoticeBoxControl == null)
            {
                RegisterControl(ref mNoticeBoxControl, "UIPrefabs/Common/UINoticeBoxControl");
            }
            return mNoticeBoxControl;
        }
    }

    public UIGameUpdateControl gameUpdateControl
    {
        get
        {
            if (mGameUpdateControl == null)
            {
                RegisterControl(ref mGameUpdateControl, "UIPrefabs/Common/UIGameUpdateControl");
            }
            return mGameUpdateControl;
        }
    }

    /// <summary>The chat window (private chats and the guild chat).</summary>
    public UIChatRoomControl chatRoomControl
    {
        get
        {
            if (mChatRoomControl == null)
            {
                RegisterControl(ref mChatRoomControl, "UIPrefabs/Common/UIChatRoomControl");
            }
            return mChatRoomControl;
        }
    }

    public UICommonRuleControl commonRuleControl
    {
        get
        {
            if (mCommonRuleControl == null)
            {
                RegisterControl(ref mCommonRuleControl, "UIPrefabs/Common/UICommonRuleControl");
            }
            return mCommonRuleControl;
        }
    }

    public UIBubbleTipsControl bubbleTipsControl
    {
        get
        {
            if (mBubbleTipsControl == null)
            {
                RegisterControl(ref mBubbleTipsControl, "UIPrefabs/Common/UIBubbleTipsControl");
            }
            return mBubbleTipsControl;
        }
    }

    /// <summary>
    /// Paired with hasLevelUpControl, which reports whether this getter has already filled the
    /// field.
    /// </summary>
    public UILevelUpControl levelUpControl
    {
        get
        {
            if (mLevelUpControl == null)
            {
                RegisterControl(ref mLevelUpControl, "UIPrefabs/Common/UILevelUpControl");
            }
            return mLevelUpControl;
        }
    }

    public UIQuickenUpgradePanel quickenUpgradePanel
    {
        get
        {
            if (mQuickenUpgradePanel == null)
            {
                RegisterControl(ref mQuickenUpgradePanel, "UIPrefabs/Common/UIQuickenUpgradePanel");
            }
            return mQuickenUpgradePanel;
        }
    }

    public UIFamilyDetailComplaintControl familyDetailComplaintControl
    {
        get
        {
            if (mFamilyDetailComplaintControl == null)
            {
                RegisterControl(ref mFamilyDetailComplaintControl, "UIPrefabs/Family/UIFamilyDetailComplaintControl");
            }
            return mFamilyDetailComplaintControl;
        }
    }

    /// <summary>The level-up screen was loaded already (asking levelUpControl would load it).</summary>
    public bool hasLevelUpControl
    {
        // Reads the field alone, so a level-up control assigned in advance also counts as loaded.
        get { return mLevelUpControl != null; }
    }

    public UIPressTipControl pressTipControl
    {
        get
        {
            if (mPressTipControl == null)
            {
                RegisterControl(ref mPressTipControl, "UIPrefabs/Common/UIPressTipControl");
            }
            return mPressTipControl;
        }
    }

    public UIItemTipsControl itemTipsControl
    {
        get
        {
            if (mItemTipsControl == null)
            {
                // Goods cells fetch this on every press and release to check controlEnabled, so
                // even a release can be the access that registers it.
                RegisterControl(ref mItemTipsControl, "UIPrefabs/Common/UIItemTipsControl");
            }
            return mItemTipsControl;
        }
    }
}
