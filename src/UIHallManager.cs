/*
 * Gives the hall one lazily built set of screens and a single view switch. UIHallManager fills
 * each control field from its prefab path the first time that control's property is read, and
 * UIHallManagerRegister re-exposes many of those properties cast to their concrete types.
 * ChangeViewType tracks the current view, the view left and the screen on show. It hides the old
 * screen, and for the friend and task screens their tabs, before it shows and refreshes the new
 * screen or the main menu. Start shows the top bar and the first view and subscribes to scene and
 * store events. The close and back methods work on the fields, so screens that were never opened
 * are not loaded.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

public class XinGePlugin
{

    
}

/// <summary>
/// Typed front for the hall manager: each property forwards to the UIHallManager getter of the same
/// control, so reading one loads that screen on first use. It then narrows the result with as,
/// which gives null instead of throwing when the loaded control has another type.
/// </summary>
public class UIHallManagerRegister: Singleton<UIHallManagerRegister>
{
    
    /// <summary>
    /// Nothing is cached here: every read goes back through
    /// MonoSingleton&lt;UIHallManager&gt;.GetInstance() and returns whatever the manager's getter
    /// returns at that moment.
    /// </summary>
    public UIAwardShowControl awardShowControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().awardShowControl as UIAwardShowControl; }
    }
    
    public UIHallAvatarShopControl avtShopControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().avtShopControl as UIHallAvatarShopControl; }
    }

    public UITaskInfoTabControl taskInfoTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().taskInfoTabControl as UITaskInfoTabControl; }
    }

    public UIDailyTaskControl dailyTaskControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().dailyTaskControl as UIDailyTaskControl; }
    }

    public UIHallAchievementControl hallAchievementControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().hallAchievementControl as UIHallAchievementControl; }
    }

    /// <summary>
    /// Named tradeShopContol; it forwards to the manager's tradeShopControl.
    /// </summary>
    public UITradeShopControl tradeShopContol
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().tradeShopControl as UITradeShopControl; }
    }

    public UIFriendMgrControl friendMgrControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendMgrControl as UIFriendMgrControl; }
    }

    public UIFriendListControl friendListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendListControl as UIFriendListControl; }
    }

    public UIAddFriendControl addFriendControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().addFriendControl as UIAddFriendControl; }
    }

    public UIFriendInviteControl friendInviteControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().friendInviteControl as UIFriendInviteControl; }
    }

    public UIBlockListControl blockListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().blockListControl as UIBlockListControl; }
    }

    public UISummonBeastInfoTabControl summonBeastInfoTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastInfoTabControl as UISummonBeastInfoTabControl;}
    }

    public UISummonBeastInfoCommonControl summonBeastInfoCommonControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastInfoCommonControl as UISummonBeastInfoCommonControl; }
    }

    public UISummonBeastStrengthenControl summonBeastStrengthenControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastStrengthenControl as UISummonBeastStrengthenControl; }
    }

    /// <summary>
    /// After the manager's UnRegisterSummonBeastGrabResultControl runs, the next read here loads a
    /// new copy.
    /// </summary>
    public UISummonBeastGrabResult summonBeastGrabResultControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastGrabResultControl as UISummonBeastGrabResult; }
    }

    public UISummonBeastGrabPanel summonBeastGrabPanel
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().summonBeastGrabPanel as UISummonBeastGrabPanel; }
    }

    /// <summary>
    /// Forwards to the manager property spelled sunmmonBeastGrabStartControl, the one loaded
    /// through the four-argument RegisterControl call.
    /// </summary>
    public UISummonBeastGrabStart summonBeastGrabStartControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().sunmmonBeastGrabStartControl as UISummonBeastGrabStart; }
    }

    public UISmithyTabControl smithyTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyTabControl as UISmithyTabControl;}
    }

    public UISmithyComposeControl smithyComposeControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyComposeControl as UISmithyComposeControl; }
    }

    public UISmithyCollectionControl smithyCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().smithyCollectionControl as UISmithyCollectionControl; }
    }

    /// <summary>
    /// MainButtonClickHandler reads this right after switching to the backpack view to pick its
    /// EquipmentInfo tab; both refer to the same loaded instance.
    /// </summary>
    public UIBackPackTabControl backPackTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackTabControl as UIBackPackTabControl;}
    }

    public UIBackPackCollectionControl backPackCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackCollectionControl as UIBackPackCollectionControl; }
    }

    public UIBackPackSellItemControl backPackSellItemControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().backPackSellItemControl as UIBackPackSellItemControl;}
    }

    public UIPayShopControl payShopControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().payShopControl as UIPayShopControl; }
    }
    public UIPayChargeControl payChargeControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().payChargeControl as UIPayChargeControl; }
    }

    public UIFusionTabControl fusionTabControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionTabControl as UIFusionTabControl;}
    }

    public UIFusionCollectionControl fusionCollectionControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionCollectionControl as UIFusionCollectionControl; }
    }

    /// <summary>
    /// Same cast type as fusionCollectionControl but a different object: the manager loads the same
    /// prefab into a second field for this copy.
    /// </summary>
    public UIFusionCollectionControl fusionCollectionCommonControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fusionCollectionCommonControl as UIFusionCollectionControl; }
    }

    public UIDeployControl deployControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().deployControl as UIDeployControl;}
    }
    public UICharacterListControl characterListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().characterListControl as UICharacterListControl;}
    }
    public UIDeployTypeListControl deployTypeListControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().deployTypeListControl as UIDeployTypeListControl; }
    }

    public UIMonthSignInControl monthSignInControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().monthSignInControl as UIMonthSignInControl; }
    }

    /// <summary>
    /// No cast is needed, because the manager's property is already typed UIHallArenaControl.
    /// </summary>
    public UIHallArenaControl hallArenaControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().hallArenaControl; }
    }

    /// <summary>
    /// The manager property of this name loads the UIFightValueGrowControl prefab, which is the
    /// type cast to here.
    /// </summary>
    public UIFightValueGrowControl fightValueIncreaseControl
    {
        get { return MonoSingleton<UIHallManager>.GetInstance().fightValueIncreaseControl as UIFightValueGrowControl; }
    }
}

/// <summary>
/// The hall's UI root. The main view (mainControl) is the hall's menu; each hall screen is loaded
/// the first time it is asked for, from UIPrefabs/Hall/&lt;its class&gt; (guild screens from
/// UIPrefabs/Family/), and kept hidden under this object. A view (ViewType) is one screen shown
/// in place of the main view; ChangeViewType hides the screen of the view it leaves.
/// The m* fields are the controls as loaded so far (null when not yet loaded), so a caller can
/// hide a control without loading it.
/// </summary>
public class UIHallManager : UIManager<UIHallManager>
{
    /// <summary>The views of the hall; each is the screen shown in place of the main view.</summary>
    public enum ViewType
    {
        /// <summary>
        /// Also the view that BackToLastViewType leaves as last after going back and the one
        /// ExitFamily ends on; GetScreen maps it to no screen.
        /// </summary>
        Default,
        Social,
        /// <summary>
        /// The backpack view; MainButtonClickHandler picks the backpack's tab right after switching
        /// to it.
        /// </summary>
        item,
        TOP_TRADE_SHOP,
        PayShop_FinishGet,
        TeamInvite,
        TeamActivity,
        /// <summary>
        /// Shows the dungeon area screen; BackToDungeonDetail compares the last view with this
        /// member.
        /// </summary>
        BattleHall,
        Family,
        /// <summary>
        /// These three members carry the names of the control classes GetScreen maps them to, which
        /// are the guild screens loaded from UIPrefabs/Family/.
        /// </summary>
        UIFamilyListTabControl,
        UIMyFamilyTabControl,
        UIFamilyCreateControl,
        Friend,
        /// <summary>
        /// The only view that also shows the hero list; ChangeViewType keys that list's visibility
        /// and its delegate registration on entering or leaving this member.
        /// </summary>
        Deploy,
        TaskInfo,
        Smithy,
        Fusion,
        /// <summary>
        /// The main menu's lottery button also switches to this view.
        /// </summary>
        PayShop,
        AvatarShop,
        SummonBeast,
        Mail,
    }

    /// <summary>
    /// Type of closeFusionCommonEvent: no arguments and no result, so screens can chain their
    /// refresh methods into one field with +=.
    /// </summary>
    public delegate void UIHallManagerEvent();

    /// <summary>
    /// Type of DungeonMapLoadCompleteEvent, which only OnDungeonMapLoadComplete raises.
    /// </summary>
    public delegate void HallManagerDelegate();

    /// <summary>
    /// Run when the common fusion collection (opened over another screen) closes; a public field,
    /// as screens combine their refresh into it.
    /// </summary>
    public UIHallManagerEvent closeFusionCommonEvent;

    /// <summary>Raised when the dungeon map has finished loading.</summary>
    public event HallManagerDelegate DungeonMapLoadCompleteEvent;

    /// <summary>The camera behind the hall UI, and the one that draws UI particle effects.</summary>
    public Camera backUICamera;
    public Camera particleCamera;

    /// <summary>The UI root's scale: screen pixels per UI unit.</summary>
    public float scale = 1f;

    /// <summary>Set while the backpack is open from an item's dungeon (drop source) list.</summary>
    public bool isItemDungeon;

    /// <summary>Set when the task screen is opened by the award button, cleared by that screen.</summary>
    public bool isAwardBtnClick;

    /// <summary>The asset bundles loaded for the leader's wing preview.</summary>
    public List<string> WingBundleList = new List<string>();
    /// <summary>
    /// Filled by the mainControl getter, which also wires MainButtonClickHandler; ChangeViewType
    /// hides the menu through this field, so hiding it never loads it.
    /// </summary>
    private UIHallMainControl mMainControl;
    /// <summary>
    /// Loaded and shown once in Start; ChangeViewType never touches it.
    /// </summary>
    private UIHallTopControl mTopControl;
    private UINpcTalkControl mNpcTalkControl;
    private UITeammateEffectControl mTeammateEffectControl;
    private UIBaseControl mAwardShowControl;
    private UIBaseControl mAvtShopControl;
    private UIBaseControl mShoppingCartControl;
    private UIBaseControl mAvatarTotalAddProControl;
    // The screens below (public ones are read by their tab controls) are loaded from their
    // prefabs when first asked for, never given by the scene.
    private UIBaseControl mTaskInfoTabControl;
    /// <summary>
    /// NonSerialized keeps Unity from saving these public fields with the object, so each starts
    /// null at run time and is filled by its getter; because they are public, other code can read
    /// them without triggering a load.
    /// </summary>
    [System.NonSerialized] public UIBaseControl mDailyTaskControl;
    [System.NonSerialized] public UIBaseControl mHallAchievementControl;
    [System.NonSerialized] public UIBaseControl mMonthSignInControl;
    [System.NonSerialized] public UIBaseControl mTaskControl;
    private UIBaseControl mTradeShopControl;
    private UIBaseControl mFriendMgrControl;
    [System.NonSerialized] public UIBaseControl mFriendListControl;
    [System.NonSerialized] public UIBaseControl mAddFriendControl;
    [System.NonSerialized] public UIBaseControl mFriendInviteControl;
    [System.NonSerialized] public UIBaseControl mBlockListControl;
    private UIBaseControl mSummonBeastInfoTabControl;
    [System.NonSerialized] public UIBaseControl mSummonBeastInfoCommonControl;
    [System.NonSerialized] public UIBaseControl mSummonBeastStrengthenControl;
    private UIBaseControl mSummonBeastGrabResultControl;
    private UIBaseControl mSummonBeastGrabPanel;
    private UIBaseControl mSunmmonBeastGrabStartControl;
    private UIBaseControl mSmithyTabControl;
    [System.NonSerialized] public UIBaseControl mSmithyComposeControl;
    [System.NonSerialized] public UIBaseControl mSmithyCollectionControl;
    private UIBaseControl mBackPackTabControl;
    private UIBaseControl mBackPackCollectionControl;
    private UIBaseControl mBackPackSellItemControl;
    private UIExpBookUseControl mExpBookUseControl;
    /// <summary>
    /// Its getter also sets onFusionClick, and that handler reads the item from this field.
    /// </summary>
    private UITeammateItemDungeonControl mTeammateItemDungeonControl;
    private UIBaseControl mPayShopControl;
    [System.NonSerialized] public UIBaseControl mPayChargeControl;
    private UIBaseControl mFusionTabControl;
    [System.NonSerialized] public UIBaseControl mFusionCollectionControl;
    private UIBaseControl mFusionCollectionCommonControl;
    private UIBaseControl mDeployControl;
    private UIBaseControl mCharacterListControl;
    private UIBaseControl mDeployTypeListControl;
    private UIBaseControl mFightValueIncreaseControl;
    private UIHallMailTabControl mHallMailTabControl;
    private UIBaseControl mFamilyControl;
    private UIBaseControl mFamilyListTabControl;
    private UIBaseControl mMyFamilyTabControl;
    private UIBaseControl mFamilyCreateControl;
    /// <summary>
    /// Hidden through this field on every ChangeViewType and by CloseFamilyWingUpgradeControl; the
    /// main menu's wing button opens it.
    /// </summary>
    private UIBaseControl mFamilyWingUpgradeControl;
    private UIBaseControl mJuexingUpgradeControl;
    private UIBaseControl mTeamInviteControl;
    private UIBaseControl mTeamActivityControl;
    private UIDiamondConsumeBuyGrabPanel mDiamondConsumeBuyGrabPanel;
    private UILotteryControl mLotteryControl;
    private UISoulLinkControl mSoulLinkControl;
    private UIActorSkillNewControl mLeaderSkillControl;
    private UILeaderInfoTabControl mLeaderInfoTabControl;
    private UILeaderInfoCommonControl mLeaderInfoCommonControl;
    private UILeaderEquipmentControl mLeaderEquipmentControl;
    private UILeaderDetailControl mLeaderDetailControl;
    private UIActorAwakeControl mActorAwakeControl;
    private UILeaderUpgradeSuccessControl mLeaderUpgradeSuccessControl;
    private UIActorAwakeSuccessControl mActorAwakeSuccessControl;
    private UITeammateCollectionControl mTeammateCollectionControl;
    private UITeammateCombineControl mTeammateCombineControl;
    private UITeammateNewStrengthenControl mTeammateNewStrengthenControl;
    private UITeammateNewUpgradeControl mTeammateNewUpgradeControl;
    private UIDungeonControl mDungeonControl;
    private UIDungeonAreaControl mDungeonAreaControl;
    private UIDungeonAreaWelcomeControl mDungeonAreaWelcomeControl;
    private UIDungeonMapBackControl mDungeonMapBackControl;
    private UIHallCommonControl mHallCommonControl;
    private UIActivityControl mActivityControl;
    private UIWorldBossDetailControl mWorldBossDetailControl;
    private UIArenaControl mArenaControl;
    private UIArenaPlayerInfoControl mArenaPlayerInfoControl;
    private UIHallArenaControl mHallArenaControl;
    /// <summary>
    /// These three fields load from one prefab path, so the hall, arena and world boss deploys each
    /// get their own instance.
    /// </summary>
    private UIBaseReplaceActorMediator mHallDeployMediator;
    private UIBaseReplaceActorMediator mArenaDeployMediator;
    private UIBaseReplaceActorMediator mWorldBossDeployMediator;
    /// <summary>
    /// Has no lazy getter: only RegisterTrunkTaskControl fills it, and only
    /// UnRegisterTrunkTaskControl with destroy clears it.
    /// </summary>
    private UITrunkTaskControl mTrunkTaskControl;

    /// <summary>
    /// Written only by ChangeViewType and read through currentViewType.
    /// </summary>
    private ViewType mCurrentViewType = ViewType.Default;
    /// <summary>
    /// The view BackToLastViewType returns to. ChangeViewType stores the view it leaves here,
    /// SetLastViewType overrides that, and BackToLastViewType resets it to Default after use.
    /// </summary>
    private ViewType mLastViewType = ViewType.Default;
    /// <summary>
    /// The screen put up by the last ChangeViewType, or null while the main menu shows; the next
    /// view change hides it unless the new view maps to the same screen.
    /// </summary>
    private UIBaseControl mCurrentScreen;

    /// <summary>The view shown now.</summary>
    public ViewType currentViewType
    {
        get { return mCurrentViewType; }
    }

    /// <summary>The hall scene (null while it is not loaded).</summary>
    public HallScene hallScene
    {
        // Read from the scene's static instance on each access rather than cached, so it follows
        // the scene being loaded or unloaded.
        get { return HallScene.instance; }
    }

    public UIHallMainControl mainControl
    {
        get
        {
            // Loading runs only while the field is null, so the click handler below is attached
            // once per loaded menu.
            if (mMainControl == null)
            {
                RegisterControl(ref mMainControl, "UIPrefabs/Hall/UIHallMainControl");
                // Guards against the field still being null after RegisterControl, so the handler
                // is wired only to a menu that loaded.
                if (mMainControl != null)
                {
                    // MainButtonClickHandler compares the clicked object against this menu's
                    // buttons, which it reads from mMainControl.
                    mMainControl.onButtonClick = MainButtonClickHandler;
                }
            }
            return mMainControl;
        }
    }

    public UIHallTopControl topControl
    {
        get
        {
            // Start reads this before any view exists, to show the top bar.
            if (mTopControl == null)
            {
                RegisterControl(ref mTopControl, "UIPrefabs/Hall/UIHallTopControl");
            }
            return mTopControl;
        }
    }

    public UINpcTalkControl npcTalkControl
    {
        get
        {
            if (mNpcTalkControl == null)
            {
                RegisterControl(ref mNpcTalkControl, "UIPrefabs/Hall/UINpcTalkControl");
            }
            return mNpcTalkControl;
        }
    }

    public UITeammateEffectControl teammateEffectControl
    {
        get
        {
            if (mTeammateEffectControl == null)
            {
                RegisterControl(ref mTeammateEffectControl, "UIPrefabs/Hall/UITeammateEffectControl");
            }
            return mTeammateEffectControl;
        }
    }

    public UIBaseControl awardShowControl
    {
        get
        {
            if (mAwardShowControl == null)
            {
                // UIHallManagerRegister.awardShowControl casts this to UIAwardShowControl.
                RegisterControl(ref mAwardShowControl, "UIPrefabs/Hall/UIAwardShowControl");
            }
            return mAwardShowControl;
        }
    }

    public UIBaseControl avtShopControl
    {
        get
        {
            if (mAvtShopControl == null)
            {
                // The AvatarShop view's screen; ChangeViewType refreshes it each time that view
                // opens.
                RegisterControl(ref mAvtShopControl, "UIPrefabs/Hall/UIHallAvatarShopControl");
            }
            return mAvtShopControl;
        }
    }

    public UIBaseControl shoppingCartControl
    {
        get
        {
            if (mShoppingCartControl == null)
            {
                RegisterControl(ref mShoppingCartControl, "UIPrefabs/Hall/UIAvatarShoppingCart");
            }
            return mShoppingCartControl;
        }
    }

    public UIBaseControl avatarTotalAddProControl
    {
        get
        {
            if (mAvatarTotalAddProControl == null)
            {
                RegisterControl(ref mAvatarTotalAddProControl, "UIPrefabs/Hall/UIAvatarTotalAddpro");
            }
            return mAvatarTotalAddProControl;
        }
    }

    public UIBaseControl taskInfoTabControl
    {
        get
        {
            if (mTaskInfoTabControl == null)
            {
                // The TaskInfo view's screen, loaded by Start on a first daily login or by the
                // main menu's task button.
                RegisterControl(ref mTaskInfoTabControl, "UIPrefabs/Hall/UITaskInfoTabControl");
            }
            return mTaskInfoTabControl;
        }
    }

    public UIBaseControl dailyTaskControl
    {
        get
        {
            if (mDailyTaskControl == null)
            {
                RegisterControl(ref mDailyTaskControl, "UIPrefabs/Hall/UIDailyTaskControl");
            }
            return mDailyTaskControl;
        }
    }

    public UIBaseControl hallAchievementControl
    {
        get
        {
            if (mHallAchievementControl == null)
            {
                RegisterControl(ref mHallAchievementControl, "UIPrefabs/Hall/UIHallAchievementControl");
            }
            return mHallAchievementControl;
        }
    }

    public UIBaseControl monthSignInControl
    {
        get
        {
            if (mMonthSignInControl == null)
            {
                // Hidden by field together with taskControl when ChangeViewType leaves the task
                // hub, so a tab that was never opened stays unloaded.
                RegisterControl(ref mMonthSignInControl, "UIPrefabs/Hall/UIMonthSignInControl");
            }
            return mMonthSignInControl;
        }
    }

    public UIBaseControl taskControl
    {
        get
        {
            if (mTaskControl == null)
            {
                RegisterControl(ref mTaskControl, "UIPrefabs/Hall/UITaskControl");
            }
            return mTaskControl;
        }
    }

    public UIBaseControl tradeShopControl
    {
        get
        {
            if (mTradeShopControl == null)
            {
                RegisterControl(ref mTradeShopControl, "UIPrefabs/Hall/UITradeShopControl");
            }
            return mTradeShopControl;
        }
    }

    public UIBaseControl friendMgrControl
    {
        get
        {
            if (mFriendMgrControl == null)
            {
                // The Friend view's screen; leaving it also hides the four friend tabs loaded by
                // the getters below.
                RegisterControl(ref mFriendMgrControl, "UIPrefabs/Hall/UIFriendMgrControl");
            }
            return mFriendMgrControl;
        }
    }

    public UIBaseControl friendListControl
    {
        get
        {
            if (mFriendListControl == null)
            {
                // Each friend tab is its own prefab; ChangeViewType hides all four by field when
                // it leaves the friend screen.
                RegisterControl(ref mFriendListControl, "UIPrefabs/Hall/UIFriendListControl");
            }
            return mFriendListControl;
        }
    }

    public UIBaseControl addFriendControl
    {
        get
        {
            if (mAddFriendControl == null)
            {
                RegisterControl(ref mAddFriendControl, "UIPrefabs/Hall/UIAddFriendControl");
            }
            return mAddFriendControl;
        }
    }

    public UIBaseControl friendInviteControl
    {
        get
        {
            if (mFriendInviteControl == null)
            {
                RegisterControl(ref mFriendInviteControl, "UIPrefabs/Hall/UIFriendInviteControl");
            }
            return mFriendInviteControl;
        }
    }

    public UIBaseControl blockListControl
    {
        get
        {
            if (mBlockListControl == null)
            {
                RegisterControl(ref mBlockListControl, "UIPrefabs/Hall/UIBlockListControl");
            }
            return mBlockListControl;
        }
    }

    public UIBaseControl summonBeastInfoTabControl
    {
        get
        {
            if (mSummonBeastInfoTabControl == null)
            {
                // The SummonBeast view's screen.
                RegisterControl(ref mSummonBeastInfoTabControl, "UIPrefabs/Hall/UISummonBeastInfoTabControl");
            }
            return mSummonBeastInfoTabControl;
        }
    }

    public UIBaseControl summonBeastInfoCommonControl
    {
        get
        {
            if (mSummonBeastInfoCommonControl == null)
            {
                RegisterControl(ref mSummonBeastInfoCommonControl, "UIPrefabs/Hall/UISummonBeastInfoCommonControl");
            }
            return mSummonBeastInfoCommonControl;
        }
    }

    public UIBaseControl summonBeastStrengthenControl
    {
        get
        {
            if (mSummonBeastStrengthenControl == null)
            {
                RegisterControl(ref mSummonBeastStrengthenControl, "UIPrefabs/Hall/UISummonBeastStrengthenControl");
            }
            return mSummonBeastStrengthenControl;
        }
    }

    public UIBaseControl summonBeastGrabResultControl
    {
        get
        {
            if (mSummonBeastGrabResultControl == null)
            {
                // UnRegisterSummonBeastGrabResultControl drops this instance and clears the field,
                // so the next read loads a new one from this path.
                RegisterControl(ref mSummonBeastGrabResultControl, "UIPrefabs/Hall/UISummonBeastGrabResult");
            }
            return mSummonBeastGrabResultControl;
        }
    }

    public UIBaseControl summonBeastGrabPanel
    {
        get
        {
            if (mSummonBeastGrabPanel == null)
            {
                RegisterControl(ref mSummonBeastGrabPanel, "UIPrefabs/Hall/UISummonBeastGrabPanel");
            }
            return mSummonBeastGrabPanel;
        }
    }

    public UIBaseControl sunmmonBeastGrabStartControl
    {
        get
        {
            if (mSunmmonBeastGrabStartControl == null)
            {
                // The only getter here that uses the four-argument overload, with an explicit name
                // equal to the prefab's file name and a false flag passed as given.
                RegisterControl("UISummonBeastGrabStart", ref mSunmmonBeastGrabStartControl, "UIPrefabs/Hall/UISummonBeastGrabStart", false);
            }
            return mSunmmonBeastGrabStartControl;
        }
    }

    public UIBaseControl smithyTabControl
    {
        get
        {
            if (mSmithyTabControl == null)
            {
                // The Smithy view's screen.
                RegisterControl(ref mSmithyTabControl, "UIPrefabs/Hall/UISmithyTabControl");
            }
            return mSmithyTabControl;
        }
    }

    public UIBaseControl smithyComposeControl
    {
        get
        {
            if (mSmithyComposeControl == null)
            {
                RegisterControl(ref mSmithyComposeControl, "UIPrefabs/Hall/UISmithyComposeControl");
            }
            return mSmithyComposeControl;
        }
    }

    public UIBaseControl smithyCollectionControl
    {
        get
        {
            if (mSmithyCollectionControl == null)
            {
                RegisterControl(ref mSmithyCollectionControl, "UIPrefabs/Hall/UISmithyCollectionControl");
            }
            return mSmithyCollectionControl;
        }
    }

    public UIBaseControl backPackTabControl
    {
        get
        {
            if (mBackPackTabControl == null)
            {
                // The item view's screen; the main menu's backpack button loads it through
                // ChangeViewType.
                RegisterControl(ref mBackPackTabControl, "UIPrefabs/Hall/UIBackPackTabControl");
            }
            return mBackPackTabControl;
        }
    }

    public UIBaseControl backPackCollectionControl
    {
        get
        {
            if (mBackPackCollectionControl == null)
            {
                RegisterControl(ref mBackPackCollectionControl, "UIPrefabs/Hall/UIBackPackCollectionControl");
            }
            return mBackPackCollectionControl;
        }
    }

    public UIBaseControl backPackSellItemControl
    {
        get
        {
            if (mBackPackSellItemControl == null)
            {
                RegisterControl(ref mBackPackSellItemControl, "UIPrefabs/Hall/UIBackPackSellItemControl");
            }
            return mBackPackSellItemControl;
        }
    }

    public UIExpBookUseControl ExpBookUseControl
    {
        get
        {
            if (mExpBookUseControl == null)
            {
                RegisterControl(ref mExpBookUseControl, "UIPrefabs/Hall/UIExpBookUseControl");
            }
            return mExpBookUseControl;
        }
    }

    public UITeammateItemDungeonControl teammateItemDungeonControl
    {
        get
        {
            if (mTeammateItemDungeonControl == null)
            {
                // The fusion handler is attached only when this load filled the field, so each
                // instance gets it once.
                RegisterControl(ref mTeammateItemDungeonControl, "UIPrefabs/Hall/UITeammateItemDungeonControl");
                if (mTeammateItemDungeonControl != null)
                {
                    // TeammateItemDungeonFusionClickHandler reads
                    // mTeammateItemDungeonControl.item, which is this instance.
                    mTeammateItemDungeonControl.onFusionClick = TeammateItemDungeonFusionClickHandler;
                }
            }
            return mTeammateItemDungeonControl;
        }
    }

    public UIBaseControl payShopControl
    {
        get
        {
            if (mPayShopControl == null)
            {
                // The PayShop view's screen, also reached from the main menu's lottery button.
                RegisterControl(ref mPayShopControl, "UIPrefabs/Hall/UIPayShopControl");
            }
            return mPayShopControl;
        }
    }

    public UIBaseControl payChargeControl
    {
        get
        {
            if (mPayChargeControl == null)
            {
                // ShowDiamondStoreHandler reads this, so a store event can be the first thing to
                // load the top-up panel.
                RegisterControl(ref mPayChargeControl, "UIPrefabs/Hall/UIPayChargeControl");
            }
            return mPayChargeControl;
        }
    }

    public UIBaseControl fusionTabControl
    {
        get
        {
            if (mFusionTabControl == null)
            {
                RegisterControl(ref mFusionTabControl, "UIPrefabs/Hall/UIFusionTabControl");
            }
            return mFusionTabControl;
        }
    }

    public UIBaseControl fusionCollectionControl
    {
        get
        {
            if (mFusionCollectionControl == null)
            {
                // This is not the copy that CloseFusionCollectionCommon hides; that copy is
                // fusionCollectionCommonControl.
                RegisterControl(ref mFusionCollectionControl, "UIPrefabs/Hall/UIFusionCollectionControl");
            }
            return mFusionCollectionControl;
        }
    }

    public UIBaseControl fusionCollectionCommonControl
    {
        get
        {
            if (mFusionCollectionCommonControl == null)
            {
                // Same prefab as fusionCollectionControl, loaded into a second field. This gives a
                // separate copy that the where-to-get window opens over other screens and that
                // CloseFusionCollectionCommon closes.
                RegisterControl(ref mFusionCollectionCommonControl, "UIPrefabs/Hall/UIFusionCollectionControl");
            }
            return mFusionCollectionCommonControl;
        }
    }

    public UIBaseControl deployControl
    {
        get
        {
            if (mDeployControl == null)
            {
                // The Deploy view's screen.
                RegisterControl(ref mDeployControl, "UIPrefabs/Hall/UIDeployControl");
            }
            return mDeployControl;
        }
    }

    public UIBaseControl characterListControl
    {
        get
        {
            if (mCharacterListControl == null)
            {
                // Only ChangeViewType's Deploy branch reads this property; the other branches use
                // the field, so the list loads on the first Deploy view.
                RegisterControl(ref mCharacterListControl, "UIPrefabs/Hall/UICharacterListControl");
            }
            return mCharacterListControl;
        }
    }

    public UIBaseControl deployTypeListControl
    {
        get
        {
            if (mDeployTypeListControl == null)
            {
                RegisterControl(ref mDeployTypeListControl, "UIPrefabs/Hall/UIDeployTypeListControl");
            }
            return mDeployTypeListControl;
        }
    }

    public UIBaseControl fightValueIncreaseControl
    {
        get
        {
            if (mFightValueIncreaseControl == null)
            {
                // Loads UIFightValueGrowControl, the type UIHallManagerRegister casts this to.
                RegisterControl(ref mFightValueIncreaseControl, "UIPrefabs/Hall/UIFightValueGrowControl");
            }
            return mFightValueIncreaseControl;
        }
    }

    public UIHallMailTabControl hallMailTabControl
    {
        get
        {
            if (mHallMailTabControl == null)
            {
                // The Mail view's screen.
                RegisterControl(ref mHallMailTabControl, "UIPrefabs/Hall/UIHallMailTabControl");
            }
            return mHallMailTabControl;
        }
    }

    public UIBaseControl familyControl
    {
        get
        {
            if (mFamilyControl == null)
            {
                // Loaded from UIPrefabs/Hall/, unlike the three guild screens below, which load
                // from UIPrefabs/Family/.
                RegisterControl(ref mFamilyControl, "UIPrefabs/Hall/UIFamilyControl");
            }
            return mFamilyControl;
        }
    }

    public UIBaseControl familyListTabControl
    {
        get
        {
            if (mFamilyListTabControl == null)
            {
                RegisterControl(ref mFamilyListTabControl, "UIPrefabs/Family/UIFamilyListTabControl");
            }
            return mFamilyListTabControl;
        }
    }

    public UIBaseControl myFamilyTabControl
    {
        get
        {
            if (mMyFamilyTabControl == null)
            {
                RegisterControl(ref mMyFamilyTabControl, "UIPrefabs/Family/UIMyFamilyTabControl");
            }
            return mMyFamilyTabControl;
        }
    }

    public UIBaseControl familyCreateControl
    {
        get
        {
            if (mFamilyCreateControl == null)
            {
                RegisterControl(ref mFamilyCreateControl, "UIPrefabs/Family/UIFamilyCreateControl");
            }
            return mFamilyCreateControl;
        }
    }

    public UIBaseControl familyWingUpgradeControl
    {
        get
        {
            if (mFamilyWingUpgradeControl == null)
            {
                // Also under UIPrefabs/Family/; the main menu's wing button opens it, and every
                // view change hides it.
                RegisterControl(ref mFamilyWingUpgradeControl, "UIPrefabs/Family/UIFamilyWingUpgradeControl");
            }
            return mFamilyWingUpgradeControl;
        }
    }

    public UIBaseControl juexingUpgradeControl
    {
        get
        {
            if (mJuexingUpgradeControl == null)
            {
                // CloseJuexingUpgradeControl hides it through the field.
                RegisterControl(ref mJuexingUpgradeControl, "UIPrefabs/Hall/UIJuexingUpgradeControl");
            }
            return mJuexingUpgradeControl;
        }
    }

    public UIBaseControl teamInviteControl
    {
        get
        {
            if (mTeamInviteControl == null)
            {
                // The TeamInvite view's screen.
                RegisterControl(ref mTeamInviteControl, "UIPrefabs/Hall/UITeamInviteControl");
            }
            return mTeamInviteControl;
        }
    }

    public UIBaseControl teamActivityControl
    {
        get
        {
            if (mTeamActivityControl == null)
            {
                // The TeamActivity view's screen, opened by ChangeToTeamActivity.
                RegisterControl(ref mTeamActivityControl, "UIPrefabs/Hall/UITeamActivityControl");
            }
            return mTeamActivityControl;
        }
    }

    public UILotteryControl lotteryControl
    {
        get
        {
            if (mLotteryControl == null)
            {
                RegisterControl(ref mLotteryControl, "UIPrefabs/Hall/UILotteryControl");
            }
            return mLotteryControl;
        }
    }

    public UISoulLinkControl SoulLinkControl
    {
        get
        {
            if (mSoulLinkControl == null)
            {
                // The main menu's soul link button enables this as an overlay without changing the
                // view.
                RegisterControl(ref mSoulLinkControl, "UIPrefabs/Hall/UISoulLinkControl");
            }
            return mSoulLinkControl;
        }
    }

    public UIActorSkillNewControl leaderSkillControl
    {
        get
        {
            if (mLeaderSkillControl == null)
            {
                RegisterControl(ref mLeaderSkillControl, "UIPrefabs/Hall/UIActorSkillNewControl");
            }
            return mLeaderSkillControl;
        }
    }

    public UILeaderInfoTabControl leaderInfoTabControl
    {
        get
        {
            if (mLeaderInfoTabControl == null)
            {
                // ActorClickHandler's first run loads this.
                RegisterControl(ref mLeaderInfoTabControl, "UIPrefabs/Hall/UILeaderInfoTabControl");
            }
            return mLeaderInfoTabControl;
        }
    }

    public UILeaderInfoCommonControl leaderInfoCommonControl
    {
        get
        {
            if (mLeaderInfoCommonControl == null)
            {
                RegisterControl(ref mLeaderInfoCommonControl, "UIPrefabs/Hall/UILeaderInfoCommonControl");
            }
            return mLeaderInfoCommonControl;
        }
    }

    public UILeaderEquipmentControl leaderEquipmentControl
    {
        get
        {
            if (mLeaderEquipmentControl == null)
            {
                RegisterControl(ref mLeaderEquipmentControl, "UIPrefabs/Hall/UILeaderEquipmentControl");
            }
            return mLeaderEquipmentControl;
        }
    }

    public UILeaderDetailControl leaderDetailControl
    {
        get
        {
            if (mLeaderDetailControl == null)
            {
                RegisterControl(ref mLeaderDetailControl, "UIPrefabs/Hall/UILeaderDetailControl");
            }
            return mLeaderDetailControl;
        }
    }

    public UIActorAwakeControl actorAwakeControl
    {
        get
        {
            if (mActorAwakeControl == null)
            {
                RegisterControl(ref mActorAwakeControl, "UIPrefabs/Hall/UIActorAwakeControl");
            }
            return mActorAwakeControl;
        }
    }

    public UILeaderUpgradeSuccessControl LeaderUpgradeSuccessControl
    {
        get
        {
            if (mLeaderUpgradeSuccessControl == null)
            {
                RegisterControl(ref mLeaderUpgradeSuccessControl, "UIPrefabs/Hall/UILeaderUpgradeSuccessControl");
            }
            return mLeaderUpgradeSuccessControl;
        }
    }

    public UIActorAwakeSuccessControl ActorAwakeSuccessControl
    {
        get
        {
            if (mActorAwakeSuccessControl == null)
            {
                RegisterControl(ref mActorAwakeSuccessControl, "UIPrefabs/Hall/UIActorAwakeSuccessControl");
            }
            return mActorAwakeSuccessControl;
        }
    }

    public UITeammateCollectionControl teammateCollectionControl
    {
        get
        {
            if (mTeammateCollectionControl == null)
            {
                RegisterControl(ref mTeammateCollectionControl, "UIPrefabs/Hall/UITeammateCollectionControl");
            }
            return mTeammateCollectionControl;
        }
    }

    public UITeammateCombineControl teammateCombineControl
    {
        get
        {
            if (mTeammateCombineControl == null)
            {
                RegisterControl(ref mTeammateCombineControl, "UIPrefabs/Hall/UITeammateCombineControl");
            }
            return mTeammateCombineControl;
        }
    }

    public UITeammateNewStrengthenControl teammateNewStrengthenControl
    {
        get
        {
            if (mTeammateNewStrengthenControl == null)
            {
                RegisterControl(ref mTeammateNewStrengthenControl, "UIPrefabs/Hall/UITeammateNewStrengthenControl");
            }
            return mTeammateNewStrengthenControl;
        }
    }

    public UITeammateNewUpgradeControl teammateNewUpgradeControl
    {
        get
        {
            if (mTeammateNewUpgradeControl == null)
            {
                RegisterControl(ref mTeammateNewUpgradeControl, "UIPrefabs/Hall/UITeammateNewUpgradeControl");
            }
            return mTeammateNewUpgradeControl;
        }
    }

    public UIDungeonControl dungeonControl
    {
        get
        {
            if (mDungeonControl == null)
            {
                RegisterControl(ref mDungeonControl, "UIPrefabs/Hall/UIDungeonControl");
            }
            return mDungeonControl;
        }
    }

    public UIDungeonAreaControl dungeonAreaControl
    {
        get
        {
            if (mDungeonAreaControl == null)
            {
                // The BattleHall view's screen and the one BackToDungeonDetail returns to; the
                // dungeonControl above is not mapped to any view.
                RegisterControl(ref mDungeonAreaControl, "UIPrefabs/Hall/UIDungeonAreaControl");
            }
            return mDungeonAreaControl;
        }
    }

    public UIDungeonAreaWelcomeControl dungeonAreaWelcomeControl
    {
        get
        {
            if (mDungeonAreaWelcomeControl == null)
            {
                RegisterControl(ref mDungeonAreaWelcomeControl, "UIPrefabs/Hall/UIDungeonAreaWelcomeControl");
            }
            return mDungeonAreaWelcomeControl;
        }
    }

    public UIDungeonMapBackControl dungeonMapBackControl
    {
        get
        {
            if (mDungeonMapBackControl == null)
            {
                RegisterControl(ref mDungeonMapBackControl, "UIPrefabs/Hall/UIDungeonMapBackControl");
            }
            return mDungeonMapBackControl;
        }
    }

    public UIHallCommonControl hallCommonControl
    {
        get
        {
            if (mHallCommonControl == null)
            {
                RegisterControl(ref mHallCommonControl, "UIPrefabs/Hall/UIHallCommonControl");
            }
            return mHallCommonControl;
        }
    }

    public UIActivityControl activityControl
    {
        get
        {
            if (mActivityControl == null)
            {
                // Also loaded by reading activitySignInPanel; the main menu's activity button
                // enables it without a view change.
                RegisterControl(ref mActivityControl, "UIPrefabs/Hall/UIActivityControl");
            }
            return mActivityControl;
        }
    }

    public UIWorldBossDetailControl worldBossDetailControl
    {
        get
        {
            if (mWorldBossDetailControl == null)
            {
                RegisterControl(ref mWorldBossDetailControl, "UIPrefabs/Hall/UIWorldBossDetailControl");
            }
            return mWorldBossDetailControl;
        }
    }

    public UIArenaControl arenaControl
    {
        get
        {
            if (mArenaControl == null)
            {
                RegisterControl(ref mArenaControl, "UIPrefabs/Hall/UIArenaControl");
            }
            return mArenaControl;
        }
    }

    public UIArenaPlayerInfoControl arenaPlayerInfoControl
    {
        get
        {
            if (mArenaPlayerInfoControl == null)
            {
                // The start button's handler is wired on the load that filled the field.
                RegisterControl(ref mArenaPlayerInfoControl, "UIPrefabs/Hall/UIArenaPlayerInfoControl");
                if (mArenaPlayerInfoControl != null)
                {
                    // ArenaStartClickHandler hides this panel and asks the current arena instance
                    // to enter the battle.
                    mArenaPlayerInfoControl.onStartClick = ArenaStartClickHandler;
                }
            }
            return mArenaPlayerInfoControl;
        }
    }

    public UIHallArenaControl hallArenaControl
    {
        get
        {
            if (mHallArenaControl == null)
            {
                // UIHallManagerRegister returns this without a cast because it is already typed.
                RegisterControl(ref mHallArenaControl, "UIPrefabs/Hall/UIHallArenaControl");
            }
            return mHallArenaControl;
        }
    }

    /// <summary>One of the three deploy screens (each its own copy of UIBaseReplaceActorMediator).</summary>
    public UIBaseReplaceActorMediator hallDeployMediator
    {
        get
        {
            if (mHallDeployMediator == null)
            {
                // All three deploy mediators share this path; their separate fields give three
                // independent instances.
                RegisterControl(ref mHallDeployMediator, "UIPrefabs/Hall/UIBaseReplaceActorMediator");
            }
            return mHallDeployMediator;
        }
    }

    /// <summary>One of the three deploy screens (each its own copy of UIBaseReplaceActorMediator).</summary>
    public UIBaseReplaceActorMediator arenaDeployMediator
    {
        get
        {
            if (mArenaDeployMediator == null)
            {
                RegisterControl(ref mArenaDeployMediator, "UIPrefabs/Hall/UIBaseReplaceActorMediator");
            }
            return mArenaDeployMediator;
        }
    }

    /// <summary>One of the three deploy screens (each its own copy of UIBaseReplaceActorMediator).</summary>
    public UIBaseReplaceActorMediator worldBossDeployMediator
    {
        get
        {
            if (mWorldBossDeployMediator == null)
            {
                RegisterControl(ref mWorldBossDeployMediator, "UIPrefabs/Hall/UIBaseReplaceActorMediator");
            }
            return mWorldBossDeployMediator;
        }
    }

    /// <summary>The daily sign-in panel, part of the activity screen.</summary>
    public UIActivitySignInPanel activitySignInPanel
    {
        // Reading activityControl loads the activity screen on first use; the null test covers a
        // load that left it null.
        get { return activityControl != null ? activityControl.signInPanel : null; }
    }

    /// <summary>The trunk task tracker; null until RegisterTrunkTaskControl has loaded it.</summary>
    public UITrunkTaskControl trunkTaskControl
    {
        get { return mTrunkTaskControl; }
    }

    /// <summary>Loads the trunk task tracker (once) and shows it.</summary>
    public void RegisterTrunkTaskControl()
    {
        // Loads only when not yet loaded but shows on every call, so an instance hidden without
        // destroy is reused.
        if (mTrunkTaskControl == null)
        {
            RegisterControl(ref mTrunkTaskControl, "UIPrefabs/Hall/UITrunkTaskControl");
        }
        SwitchControl(mTrunkTaskControl, true);
    }

    /// <summary>Hides the trunk task tracker; with destroy it is also dropped (loaded again next time).</summary>
    public void UnRegisterTrunkTaskControl(bool destroy)
    {
        // Nothing to hide when the tracker was never loaded or was already destroyed.
        if (mTrunkTaskControl == null)
        {
            return;
        }
        SwitchControl(mTrunkTaskControl, false);
        // Without destroy, the hidden instance stays in the field for the next
        // RegisterTrunkTaskControl.
        if (destroy)
        {
            UnRegisterControl(mTrunkTaskControl);
            // Clearing the field makes the next RegisterTrunkTaskControl load a fresh copy.
            mTrunkTaskControl = null;
        }
    }

    /// <summary>The offer of more summon beast fragment raids for diamonds.</summary>
    public UIDiamondConsumeBuyGrabPanel diamondConsumeBuyGrabPanel
    {
        get
        {
            if (mDiamondConsumeBuyGrabPanel == null)
            {
                RegisterControl(ref mDiamondConsumeBuyGrabPanel, "UIPrefabs/Hall/UIDiamondConsumeBuyGrabPanel");
            }
            return mDiamondConsumeBuyGrabPanel;
        }
    }

    private void Start()
    {
        // The top bar is loaded and shown first; ChangeViewType never touches it.
        SwitchControl(topControl, true);
        // GetScreen(Default) is null, so this loads and shows the main menu, and mLastViewType
        // stays Default.
        ChangeViewType(ViewType.Default);
        // The role's first login of the day opens the task hub on its sign-in, where the newbie
        // guide is checked (AUTO_CHECK_NEWBIE_GUIDE: its close goes back to the main view).
        if (Singleton<ActivityStoreManager>.GetInstance().isFirstTimeLoginToday)
        {
            // Cleared before switching, so a later Start skips this branch unless the flag is set
            // again.
            Singleton<ActivityStoreManager>.GetInstance().isFirstTimeLoginToday = false;
            // Here the last view becomes Default, so going back from the task hub lands on the
            // main menu.
            ChangeViewType(ViewType.TaskInfo);
            // Reading taskInfoTabControl returns the instance that ChangeViewType just loaded and
            // refreshed.
            taskInfoTabControl.SendNotification("AUTO_CHECK_NEWBIE_GUIDE");
        }
        // Without a hall scene the two handlers are not subscribed, so actor taps and challenge
        // info do not reach this manager.
        if (hallScene != null)
        {
            hallScene.ChallengeTargetInfoEvent += ChallengeTargetInfoHandler;
            hallScene.ActorClickEvent += ActorClickHandler;
        }
        // OnDestroy removes this subscription again.
        Singleton<DiamondStoreMgr>.GetInstance().ShowStoreEvent += ShowDiamondStoreHandler;
    }

    protected override void OnDestroy()
    {
        // Removed before the base teardown, so the store manager keeps no handler pointing at this
        // destroyed manager.
        Singleton<DiamondStoreMgr>.GetInstance().ShowStoreEvent -= ShowDiamondStoreHandler;
        base.OnDestroy();
    }

    /// <summary>The diamond store is the top-up panel's diamond list.</summary>
    private void ShowDiamondStoreHandler()
    {
        (payChargeControl as UIPayChargeControl).Show(UIPayShopNotificationConst.Type.Diamond);
    }

    /// <summary>
    /// The fusion button of the "where to get it" window opens the fusion collection over it, on
    /// the window's item as the target to make.
    /// </summary>
    private void TeammateItemDungeonFusionClickHandler(GameObject go)
    {
        // Reading the property loads the common copy on first use, before it is retargeted.
        fusionCollectionCommonControl.controlEnabled = true;
        // Read from the field, which the getter that attached this handler filled; an item that is
        // not a BaseItem opens the collection without a target.
        BaseItem target = mTeammateItemDungeonControl.item as BaseItem;
        if (target != null)
        {
            fusionCollectionCommonControl.SendNotification("RefreshPanelByFusionItem", new object[] { target });
        }
    }

    /// <summary>A chosen arena player's info is shown; its start button challenges that player.</summary>
    private void ChallengeTargetInfoHandler()
    {
        // Reading the property loads the panel and wires its start button on first use.
        arenaPlayerInfoControl.controlEnabled = true;
    }

    private void ArenaStartClickHandler(GameObject go)
    {
        // The panel closes before the request goes to the current arena instance from
        // ArenaMgrHolder; both flags are passed as given.
        arenaPlayerInfoControl.controlEnabled = false;
        Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().RequsetEnterArenaBattle(true, true);
    }

    /// <summary>A tapped character's info window opens on the view asked for.</summary>
    private void ActorClickHandler(Character character, UILeaderInfoTabControl.ViewType viewType)
    {
        // Set before the window is enabled and switched, so it already holds the tapped character
        // when those steps run.
        leaderInfoTabControl.character = character;
        leaderInfoTabControl.controlEnabled = true;
        leaderInfoTabControl.ChangeViewType(viewType);
    }

    /// <summary>
    /// Shows the screen of that view in place of the current one (the main view for Default and
    /// the views that only close a screen), and closes the wing panel opened beside it. The view
    /// left becomes the last view.
    /// </summary>
    public void ChangeViewType(ViewType viewType)
    {
        // Last is written before current, so it holds the view being left; going from Friend to
        // Deploy makes last Friend and current Deploy.
        mLastViewType = mCurrentViewType;
        mCurrentViewType = viewType;
        // GetScreen goes through the view's property, so the target screen is loaded here if it
        // never was.
        UIBaseControl screen = GetScreen(viewType);
        // Runs on every call, even when the view does not change.
        SwitchControl(mFamilyWingUpgradeControl, false);
        // Switching to the view already shown keeps the same screen, so that screen is not hidden;
        // it is only shown and refreshed again below.
        if (mCurrentScreen != null && mCurrentScreen != screen)
        {
            SwitchControl(mCurrentScreen, false);
            // The friend screen's tabs are screens beside it: they close with it.
            if (mCurrentScreen == mFriendMgrControl)
            {
                SwitchControl(mFriendListControl, false);
                SwitchControl(mAddFriendControl, false);
                SwitchControl(mFriendInviteControl, false);
                SwitchControl(mBlockListControl, false);
            }
            // So are the task hub's sign-in and quest tabs (its own close turns off the others).
            if (mCurrentScreen == mTaskInfoTabControl)
            {
                SwitchControl(mMonthSignInControl, false);
                SwitchControl(mTaskControl, false);
            }
        }
        // Null for views without a screen, so the next change has nothing to hide.
        mCurrentScreen = screen;
        if (screen != null)
        {
            // Uses the field, so hiding the menu never loads it.
            SwitchControl(mMainControl, false);
            SwitchControl(screen, true);
            // A screen shows its current data each time it opens (the avatar shop loads here).
            screen.Refresh();
        }
        else
        {
            // Uses the property, not the field: a return to the main view loads the menu if
            // needed, as in Start.
            SwitchControl(mainControl, true);
        }
        // The formation view has the hero list (with its close button) beside the formation.
        SwitchControl(viewType == ViewType.Deploy ? characterListControl : mCharacterListControl, viewType == ViewType.Deploy);
        // The hero list follows the formation's changes only while the formation view is open.
        if (viewType == ViewType.Deploy && mLastViewType != ViewType.Deploy)
        {
            // Runs on entry only. Deploy to Deploy leaves last as Deploy and skips this, so the
            // delegate is not registered twice; the list is then refreshed.
            characterListControl.SendNotification("characterListControlRegDelegate", new object[] { true });
            ((UICharacterListControl)characterListControl).RefreshContent();
        }
        else if (viewType != ViewType.Deploy && mLastViewType == ViewType.Deploy && mCharacterListControl != null)
        {
            // Sent only if the list was ever loaded, so leaving Deploy never loads it just to
            // unregister.
            mCharacterListControl.SendNotification("characterListControlRegDelegate", new object[] { false });
        }
    }

    /// <summary>The screen a view shows; null for the main view.</summary>
    private UIBaseControl GetScreen(ViewType viewType)
    {
        // Each case reads a lazy property, so asking for a view's screen loads it; a view missing
        // from the switch falls to default.
        switch (viewType)
        {
            case ViewType.item:
                return backPackTabControl;
            case ViewType.TOP_TRADE_SHOP:
                return tradeShopControl;
            case ViewType.TeamInvite:
                return teamInviteControl;
            case ViewType.TeamActivity:
                return teamActivityControl;
            case ViewType.Family:
                return familyControl;
            case ViewType.UIFamilyListTabControl:
                return familyListTabControl;
            case ViewType.UIMyFamilyTabControl:
                return myFamilyTabControl;
            case ViewType.UIFamilyCreateControl:
                return familyCreateControl;
            case ViewType.Friend:
                return friendMgrControl;
            case ViewType.Deploy:
                return deployControl;
            case ViewType.TaskInfo:
                return taskInfoTabControl;
            case ViewType.Smithy:
                return smithyTabControl;
            case ViewType.Fusion:
                return fusionTabControl;
            case ViewType.PayShop:
                return payShopControl;
            case ViewType.AvatarShop:
                return avtShopControl;
            case ViewType.SummonBeast:
                return summonBeastInfoTabControl;
            case ViewType.Mail:
                return hallMailTabControl;
            case ViewType.BattleHall:
                // BattleHall maps to the dungeon area screen, not to dungeonControl.
                return dungeonAreaControl;
            default:
                // Default, Social and PayShop_FinishGet show the main view.
                return null;
        }
    }

    /// <summary>A main-menu button opens the screen it stands for.</summary>
    private void MainButtonClickHandler(GameObject go)
    {
        // Uses the field because this handler is only wired after the menu loaded; the check still
        // covers a null sender or menu.
        UIHallMainControl main = mMainControl;
        if (go == null || main == null)
        {
            return;
        }
        // Buttons are compared by reference in this order; the first match wins, and an unmatched
        // object does nothing.
        if (go == main.friendButton)
        {
            ChangeViewType(ViewType.Friend);
        }
        else if (go == main.deployButton)
        {
            ChangeViewType(ViewType.Deploy);
        }
        else if (go == main.dungeonButton)
        {
            ChangeViewType(ViewType.BattleHall);
        }
        else if (go == main.SociatyBtn)
        {
            ChangeViewType(ViewType.Family);
        }
        else if (go == main.TeamActivityBtn)
        {
            ChangeToTeamActivity();
        }
        else if (go == main.SoulLinkBtn)
        {
            // Soul link, wing and activity only enable an overlay: the current and last views stay
            // as they are, and the wing panel closes on the next view change.
            SoulLinkControl.controlEnabled = true;
        }
        else if (go == main.WingBtn)
        {
            familyWingUpgradeControl.controlEnabled = true;
        }
        else if (main.LotteryBtn != null && go == main.LotteryBtn.button)
        {
            // LotteryBtn wraps the button object compared here, so it is null-checked before
            // .button is read.
            ChangeViewType(ViewType.PayShop);
        }
        else if (go == main.taskButton)
        {
            ChangeViewType(ViewType.TaskInfo);
        }
        else if (go == main.backpackButton)
        {
            // The tab is set after ChangeViewType's Refresh; the register reads back the instance
            // this switch loaded.
            ChangeViewType(ViewType.item);
            // The backpack opens on its goods.
            Singleton<UIHallManagerRegister>.GetInstance().backPackTabControl.ChangeViewType(UIBackPackNotificationConst.ViewType.EquipmentInfo);
        }
        else if (go == main.mailButton)
        {
            ChangeViewType(ViewType.Mail);
        }
        else if (go == main.avatarShopButton)
        {
            ChangeViewType(ViewType.AvatarShop);
        }
        else if (go == main.tradeShopButton)
        {
            ChangeViewType(ViewType.TOP_TRADE_SHOP);
        }
        else if (go == main.activityButton)
        {
            activityControl.controlEnabled = true;
        }
    }

    /// <summary>
    /// Without a connection to the game server a heart cannot be sent to a friend (isFriendRank:
    /// one from the friend ranking, else a game friend): the player is told so by a message box.
    /// </summary>
    public void ShowSendHeartPanel(string openID, bool isFriendRank)
    {
        // Example: isFriendRank true picks FriendRankSendHeartOffline; openID is passed to
        // Localization.Get with the key, and the text shows in the common message box.
        string key = isFriendRank ? "FriendRankSendHeartOffline" : "FriendSendHeartOffline";
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get(key, openID));
    }

    /// <summary>
    /// Goes back to the view shown before the current one; the view left is not one to go back to,
    /// so going back again ends on the main view.
    /// </summary>
    public void BackToLastViewType()
    {
        // Example: Default, then Friend, then Deploy leaves last as Friend. This call shows
        // Friend, ChangeViewType sets last to Deploy, and the next line replaces that.
        ChangeViewType(mLastViewType);
        // Without this reset, a second back would bounce between the same two views.
        mLastViewType = ViewType.Default;
    }

    /// <summary>Sets the view BackToLastViewType goes back to.</summary>
    public void SetLastViewType(ViewType viewType)
    {
        // ChangeViewType overwrites this, so it takes effect only if it is set after the view
        // change it should follow.
        mLastViewType = viewType;
    }

    /// <summary>
    /// When the current screen was opened from the dungeon screen (BattleHall), goes back there
    /// and returns true; otherwise does nothing and returns false.
    /// </summary>
    public bool BackToDungeonDetail()
    {
        // Only the last view is checked; after the switch, last becomes the view just left.
        if (mLastViewType != ViewType.BattleHall)
        {
            return false;
        }
        ChangeViewType(ViewType.BattleHall);
        return true;
    }

    /// <summary>Camera moves tween unless the hall is reached from an item's dungeon list.</summary>
    public bool CameraTweenEnable()
    {
        return !isItemDungeon;
    }

    /// <summary>Shows the day's picture notice if it has not been shown since login.</summary>
    public void CheckNotice()
    {
        // This method only reads the flag, so repeated calls keep requesting the notice until the
        // flag becomes true.
        if (!MonoSingleton<Boot>.GetInstance().hasShowNotice)
        {
            ActivityManager.Instance.ReqActivityPicNotice();
        }
    }

    /// <summary>Leaves the guild screens for the main view.</summary>
    public void ExitFamily()
    {
        // Uses the fields, so guild screens that were never opened are not loaded just to be
        // hidden.
        SwitchControl(mFamilyListTabControl, false);
        SwitchControl(mMyFamilyTabControl, false);
        SwitchControl(mFamilyCreateControl, false);
        SwitchControl(mFamilyControl, false);
        // Also hides the current screen when it is none of the four above.
        ChangeViewType(ViewType.Default);
    }

    /// <summary>Opens the team activity screen.</summary>
    public void ChangeToTeamActivity()
    {
        ChangeViewType(ViewType.TeamActivity);
    }

    public void CloseJuexingUpgradeControl()
    {
        // Uses the field, so closing never loads the panel.
        SwitchControl(mJuexingUpgradeControl, false);
    }

    public void CloseFamilyWingUpgradeControl()
    {
        SwitchControl(mFamilyWingUpgradeControl, false);
    }

    /// <summary>Hides the common fusion collection and tells the screens under it.</summary>
    public void CloseFusionCollectionCommon()
    {
        // Hidden before the callbacks run; the null check covers the case of no subscribers,
        // because invoking a null delegate throws.
        SwitchControl(mFusionCollectionCommonControl, false);
        if (closeFusionCommonEvent != null)
        {
            closeFusionCommonEvent();
        }
    }

    /// <summary>Drops the raid result screen; it is loaded again for the next raid.</summary>
    public void UnRegisterSummonBeastGrabResultControl()
    {
        if (mSummonBeastGrabResultControl != null)
        {
            // The field is cleared after unregistering, so the getter's null test reloads the
            // screen on the next read.
            UnRegisterControl(mSummonBeastGrabResultControl);
            mSummonBeastGrabResultControl = null;
        }
    }

    /// <summary>Raises DungeonMapLoadCompleteEvent; the dungeon map calls it once it is loaded.</summary>
    public void OnDungeonMapLoadComplete()
    {
        // An event with no handlers is null, and invoking it would throw NullReferenceException.
        if (DungeonMapLoadCompleteEvent != null)
        {
            DungeonMapLoadCompleteEvent();
        }
    }
}
