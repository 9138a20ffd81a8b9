/*
 * Loads each guild-map window the first time its property is read, and shows or hides windows by
 * view. ChangeViewType maps a view to its window through GetViewControl, hides the window it
 * showed before, and remembers the new one in mCurrentViewControl. When a view has no window, it
 * falls back to the map's main screen. CloseControl hides a view's window through its backing
 * field, so a window never loaded is not loaded just to be hidden; for some views it then brings
 * back the main screen or the building list. Two callbacks, EnableJoyStickEvent and
 * closeFusionCommonEvent, carry the joystick switch and the fusion-collection close to the screens
 * that hook into them.
 */
using Assets.Scripts.Common;

/// <summary>
/// The guild map's UI: its main screen and the guild windows opened from it. Each window is loaded
/// the first time it is asked for, from UIPrefabs/Family/&lt;its class&gt; (windows shared with the
/// hall from UIPrefabs/Hall/&lt;its class&gt;), and kept hidden under this object until shown.
/// </summary>
public class UIFamilyManager : UIManager<UIFamilyManager>
{
    /// <summary>
    /// The bool given to EnableJoyStick is passed to subscribers unchanged: true asks for the
    /// joystick, false hides it.
    /// </summary>
    public delegate void EnableJoyStickDelegate(bool enable);

    /// <summary>
    /// Callback type with no arguments, used by closeFusionCommonEvent.
    /// </summary>
    public delegate void UIFamilyManagerEvent();

    /// <summary>
    /// Raised by EnableJoyStick; the map's main screen shows or hides its joystick.
    /// </summary>
    public event EnableJoyStickDelegate EnableJoyStickEvent;

    /// <summary>
    /// Each backing field stays null until its property is first read; close paths read these
    /// fields directly so they do not trigger a load.
    /// </summary>
    private UIBaseControl mFamilyMapMainControl;
    private UIBaseControl mFamilyCreateControl;
    private UIBaseControl mFamilyListTabControl;
    private UIBaseControl mMyFamilyTabControl;
    private UIBaseControl mCommonNPCControl;
    private UIBaseControl mInteralNPCControl;
    private UIBaseControl mBuildingManangeControl;
    private UIBaseControl mFamilyBuildingTopBarControl;
    private UIBaseControl mFamilyRestRoomControl;
    private UIBaseControl mFamilyLibraryControl;
    private UIBaseControl mFamilyProcessingFactoryControl;
    private UIBaseControl mFamilyWingItemFusionControl;
    private UIBaseControl mFamilyWingUpgradeControl;
    private UIBaseControl mFamilyStoreControl;
    private UIBaseControl mMyFamilyShopControl;
    private UIBaseControl mFamilyTaskNPCControl;
    private UIBaseControl mFamilyTaskControl;
    private UIBaseControl mMyFamilySubmitTaskControl;
    private UIBaseControl mFamilyTaskInfoTabControl;
    private UIBaseControl mFamilyGiftListTabControl;
    private UIBaseControl mFamilyGiftSelectMemberControl;
    private UIBaseControl mFamilyDacneRewardGoodsPanel;
    private UIBaseControl mFamilyCountDownTaskFinishPanel;
    private UIBaseControl mBackPackTabControl;
    private UIBaseControl mBackPackCollectionControl;
    private UIBaseControl mBackPackSellItemControl;
    private UIBaseControl mExpBookUseControl;
    private UIBaseControl mTeammateItemDungeonControl;
    private UIBaseControl mFightValueIncreaseControl;
    private UIBaseControl mAwardShowControl;
    /// <summary>
    /// These three are typed as their own classes rather than UIBaseControl, so callers reach their
    /// members without a cast.
    /// </summary>
    private UICommonRuleControl mCommonRuleControl;
    private UIHallMailTabControl mHallMailTabControl;
    private UIHallRankFriendDetailPanel mHallRankFriendDetailPanel;
    private UIBaseControl mFusionCollectionCommonControl;
    private UIBaseControl mTeamInviteControl;
    private UIBaseControl mTeamActivityControl;

    /// <summary>The window of the view shown by ChangeViewType (null: only the main screen).</summary>
    private UIBaseControl mCurrentViewControl;

    /// <summary>
    /// Run when the common fusion collection (opened over a guild window) closes; the windows
    /// under it combine their refresh into it.
    /// </summary>
    public UIFamilyManagerEvent closeFusionCommonEvent;

    /// <summary>
    /// SwitchMainControlEnable reads this property only when enabling, so hiding the main screen
    /// before it exists loads nothing.
    /// </summary>
    public UIBaseControl familyMapMainControl
    {
        get
        {
            // Once RegisterControl has filled the field, later reads skip the load and return the
            // same window.
            if (mFamilyMapMainControl == null)
            {
                RegisterControl(ref mFamilyMapMainControl, "UIPrefabs/Family/UIFamilyMapMainControl");
            }
            return mFamilyMapMainControl;
        }
    }

    /// <summary>
    /// No view maps to this window, so ChangeViewType and CloseControl never touch it; its callers
    /// show and hide it themselves.
    /// </summary>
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

    /// <summary>
    /// The prefab name here is not the window's class name, unlike most paths in this class; no
    /// view maps to this window.
    /// </summary>
    public UIBaseControl commonNPCControl
    {
        get
        {
            if (mCommonNPCControl == null)
            {
                RegisterControl(ref mCommonNPCControl, "UIPrefabs/Family/CommonNPCTalk");
            }
            return mCommonNPCControl;
        }
    }

    public UIBaseControl interalNPCControl
    {
        get
        {
            if (mInteralNPCControl == null)
            {
                RegisterControl(ref mInteralNPCControl, "UIPrefabs/Family/UIInteralNPCControl");
            }
            return mInteralNPCControl;
        }
    }

    public UIBaseControl buildingManangeControl
    {
        get
        {
            if (mBuildingManangeControl == null)
            {
                RegisterControl(ref mBuildingManangeControl, "UIPrefabs/Family/UIBuildingManageControl");
            }
            return mBuildingManangeControl;
        }
    }

    public UIBaseControl familyBuildingTopBarControl
    {
        get
        {
            if (mFamilyBuildingTopBarControl == null)
            {
                RegisterControl(ref mFamilyBuildingTopBarControl, "UIPrefabs/Family/UIFamilyBuildingTopBar");
            }
            return mFamilyBuildingTopBarControl;
        }
    }

    public UIBaseControl familyRestRoomControl
    {
        get
        {
            if (mFamilyRestRoomControl == null)
            {
                RegisterControl(ref mFamilyRestRoomControl, "UIPrefabs/Family/UIRestRoomControl");
            }
            return mFamilyRestRoomControl;
        }
    }

    public UIBaseControl familyLibraryControl
    {
        get
        {
            if (mFamilyLibraryControl == null)
            {
                RegisterControl(ref mFamilyLibraryControl, "UIPrefabs/Family/UILibraryControl");
            }
            return mFamilyLibraryControl;
        }
    }

    public UIBaseControl familyProcessingFactoryControl
    {
        get
        {
            if (mFamilyProcessingFactoryControl == null)
            {
                RegisterControl(ref mFamilyProcessingFactoryControl, "UIPrefabs/Family/UIFamilyProcessingFactoryControl");
            }
            return mFamilyProcessingFactoryControl;
        }
    }

    public UIBaseControl familyWingItemFusionControl
    {
        get
        {
            if (mFamilyWingItemFusionControl == null)
            {
                RegisterControl(ref mFamilyWingItemFusionControl, "UIPrefabs/Family/UIFWingItemFusionControl");
            }
            return mFamilyWingItemFusionControl;
        }
    }

    public UIBaseControl familyWingUpgradeControl
    {
        get
        {
            if (mFamilyWingUpgradeControl == null)
            {
                RegisterControl(ref mFamilyWingUpgradeControl, "UIPrefabs/Family/UIFamilyWingUpgradeControl");
            }
            return mFamilyWingUpgradeControl;
        }
    }

    public UIBaseControl familyStoreControl
    {
        get
        {
            if (mFamilyStoreControl == null)
            {
                RegisterControl(ref mFamilyStoreControl, "UIPrefabs/Family/UIFamilyStoreControl");
            }
            return mFamilyStoreControl;
        }
    }

    public UIBaseControl myFamilyShopControl
    {
        get
        {
            if (mMyFamilyShopControl == null)
            {
                RegisterControl(ref mMyFamilyShopControl, "UIPrefabs/Family/UIFamilyShopControl");
            }
            return mMyFamilyShopControl;
        }
    }

    public UIBaseControl familyTaskNPCControl
    {
        get
        {
            if (mFamilyTaskNPCControl == null)
            {
                RegisterControl(ref mFamilyTaskNPCControl, "UIPrefabs/Family/UIFamilyNPCTaskControl");
            }
            return mFamilyTaskNPCControl;
        }
    }

    public UIBaseControl familyTaskControl
    {
        get
        {
            if (mFamilyTaskControl == null)
            {
                RegisterControl(ref mFamilyTaskControl, "UIPrefabs/Family/UIFamilyTaskControl");
            }
            return mFamilyTaskControl;
        }
    }

    public UIBaseControl myFamilySubmitTaskControl
    {
        get
        {
            if (mMyFamilySubmitTaskControl == null)
            {
                RegisterControl(ref mMyFamilySubmitTaskControl, "UIPrefabs/Family/SubmitFamilyTaskControl");
            }
            return mMyFamilySubmitTaskControl;
        }
    }

    public UIBaseControl familyTaskInfoTabControl
    {
        get
        {
            if (mFamilyTaskInfoTabControl == null)
            {
                RegisterControl(ref mFamilyTaskInfoTabControl, "UIPrefabs/Family/UITaskInfoTabControl");
            }
            return mFamilyTaskInfoTabControl;
        }
    }

    public UIBaseControl familyGiftListTabControl
    {
        get
        {
            if (mFamilyGiftListTabControl == null)
            {
                RegisterControl(ref mFamilyGiftListTabControl, "UIPrefabs/Family/UIFamilyGifTabControl");
            }
            return mFamilyGiftListTabControl;
        }
    }

    public UIBaseControl familyGiftSelectMemberControl
    {
        get
        {
            if (mFamilyGiftSelectMemberControl == null)
            {
                RegisterControl(ref mFamilyGiftSelectMemberControl, "UIPrefabs/Family/UIFamilyGiftSelectMemberControl");
            }
            return mFamilyGiftSelectMemberControl;
        }
    }

    public UIBaseControl familyDacneRewardGoodsPanel
    {
        get
        {
            if (mFamilyDacneRewardGoodsPanel == null)
            {
                RegisterControl(ref mFamilyDacneRewardGoodsPanel, "UIPrefabs/Family/UIRewardGoodsPanel");
            }
            return mFamilyDacneRewardGoodsPanel;
        }
    }

    /// <summary>
    /// Like the create window, this panel is not reached through any view and is switched by its
    /// callers.
    /// </summary>
    public UIBaseControl familyCountDownTaskFinishPanel
    {
        get
        {
            if (mFamilyCountDownTaskFinishPanel == null)
            {
                RegisterControl(ref mFamilyCountDownTaskFinishPanel, "UIPrefabs/Family/UICountdownFinishPanel");
            }
            return mFamilyCountDownTaskFinishPanel;
        }
    }

    /// <summary>
    /// Shared with the hall and loaded from the Hall folder; the BACKPACK view opens it through
    /// ChangeViewType.
    /// </summary>
    public UIBaseControl backPackTabControl
    {
        get
        {
            if (mBackPackTabControl == null)
            {
                RegisterControl(ref mBackPackTabControl, "UIPrefabs/Hall/UIBackPackTabControl");
            }
            return mBackPackTabControl;
        }
    }

    /// <summary>
    /// This class never reads this property, so the collection exists only if some other code
    /// loaded it; CloseControl(BACKPACK) then hides it through the field.
    /// </summary>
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

    /// <summary>
    /// Typed as UIBaseControl, so a caller must cast it to UIExpBookUseControl to call Show with
    /// the book and the back callback.
    /// </summary>
    public UIBaseControl ExpBookUseControl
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

    public UIBaseControl teammateItemDungeonControl
    {
        get
        {
            if (mTeammateItemDungeonControl == null)
            {
                RegisterControl(ref mTeammateItemDungeonControl, "UIPrefabs/Hall/UITeammateItemDungeonControl");
            }
            return mTeammateItemDungeonControl;
        }
    }

    public UIBaseControl fightValueIncreaseControl
    {
        get
        {
            if (mFightValueIncreaseControl == null)
            {
                RegisterControl(ref mFightValueIncreaseControl, "UIPrefabs/Hall/UIFightValueGrowControl");
            }
            return mFightValueIncreaseControl;
        }
    }

    public UIBaseControl awardShowControl
    {
        get
        {
            if (mAwardShowControl == null)
            {
                RegisterControl(ref mAwardShowControl, "UIPrefabs/Hall/UIAwardShowControl");
            }
            return mAwardShowControl;
        }
    }

    /// <summary>
    /// Loaded from the Common folder rather than the Family or Hall folders named in the class
    /// comment.
    /// </summary>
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

    public UIHallMailTabControl hallMailTabControl
    {
        get
        {
            if (mHallMailTabControl == null)
            {
                RegisterControl(ref mHallMailTabControl, "UIPrefabs/Hall/UIHallMailTabControl");
            }
            return mHallMailTabControl;
        }
    }

    /// <summary>
    /// Loaded from the Friend folder, another exception to the class comment's two folders.
    /// </summary>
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

    /// <summary>
    /// Callers show this window; CloseFusionCollectionCommon hides it through its field and then
    /// runs closeFusionCommonEvent.
    /// </summary>
    public UIBaseControl fusionCollectionCommonControl
    {
        get
        {
            if (mFusionCollectionCommonControl == null)
            {
                RegisterControl(ref mFusionCollectionCommonControl, "UIPrefabs/Hall/UIFusionCollectionControl");
            }
            return mFusionCollectionCommonControl;
        }
    }

    public UIBaseControl teamInviteControl
    {
        get
        {
            if (mTeamInviteControl == null)
            {
                RegisterControl(ref mTeamInviteControl, "UIPrefabs/Hall/UITeamInviteControl");
            }
            return mTeamInviteControl;
        }
    }

    /// <summary>
    /// No view maps here; only ChangeToTeamActivity opens it, and it records this window as the
    /// current view so the next ChangeViewType hides it.
    /// </summary>
    public UIBaseControl teamActivityControl
    {
        get
        {
            if (mTeamActivityControl == null)
            {
                RegisterControl(ref mTeamActivityControl, "UIPrefabs/Hall/UITeamActivityControl");
            }
            return mTeamActivityControl;
        }
    }

    /// <summary>
    /// Shows the window of a view over the map (hiding the window of the view shown before); the
    /// map's main screen stays under it. NONE and views without a window of their own only close
    /// the window shown before.
    /// </summary>
    public void ChangeViewType(UIFamilyManagerViewType viewType)
    {
        // GetViewControl goes through the properties, so the first open of a view loads its window
        // here.
        UIBaseControl control = GetViewControl(viewType);
        // When the new view maps to the window already shown, it is not hidden first. For example,
        // FamilyShop followed by CONTRIBUTION_SHOP both resolve to the shop window, so it is only
        // shown again.
        if (mCurrentViewControl != null && mCurrentViewControl != control)
        {
            SwitchControl(mCurrentViewControl, false);
        }
        // This is stored before the null test, so a NONE call clears the current view and the next
        // call has nothing to hide.
        mCurrentViewControl = control;
        // Worked case: current is the library and the view is NONE. The library is hidden, current
        // becomes null, the main screen is shown, and nothing is logged. FAMILY_VIEW_LIVENESS
        // takes the same path but also logs the warning.
        if (control == null)
        {
            if (viewType != UIFamilyManagerViewType.NONE)
            {
                ssLogger.LogWarning(string.Format("UIFamilyManager: view {0} has no window on the guild map", viewType));
            }
            // Without this, a view with no window would leave the map with neither a guild window
            // nor the main screen visible.
            SwitchMainControlEnable(true);
            return;
        }
        // When control is non-null, the main screen is not switched here; it stays in whatever
        // state its last switch left it.
        SwitchControl(control, true);
    }

    /// <summary>The window a view shows; null for the main screen and views without one.</summary>
    private UIBaseControl GetViewControl(UIFamilyManagerViewType viewType)
    {
        // Each case returns a property, not a field, so resolving a view also loads its window.
        switch (viewType)
        {
            case UIFamilyManagerViewType.MAIN_PANEL_TYPE:
                return familyTaskNPCControl;
            case UIFamilyManagerViewType.VT_MY_FAMILY:
                return myFamilyTabControl;
            case UIFamilyManagerViewType.FAMILY_AREA_CONTAINER:
                return familyListTabControl;
            case UIFamilyManagerViewType.Npc:
                return interalNPCControl;
            case UIFamilyManagerViewType.UIBuildingManageFrame:
                return buildingManangeControl;
            case UIFamilyManagerViewType.UIBuildingBgFrame:
                return familyBuildingTopBarControl;
            case UIFamilyManagerViewType.FAMILY_RESTROOM:
                return familyRestRoomControl;
            case UIFamilyManagerViewType.FAMILY_LIBRARY:
                return familyLibraryControl;
            case UIFamilyManagerViewType.BuildingProcessingFactory:
                return familyProcessingFactoryControl;
            case UIFamilyManagerViewType.FamilyWingItemFusionControl:
                return familyWingItemFusionControl;
            case UIFamilyManagerViewType.E_FAMILY_MANAGER_STORE:
                return familyStoreControl;
            case UIFamilyManagerViewType.FamilyShop:
            // Two views share one window, so switching between them keeps it open; CloseControl
            // has a case for FamilyShop only.
            case UIFamilyManagerViewType.CONTRIBUTION_SHOP:
                return myFamilyShopControl;
            case UIFamilyManagerViewType.UIFamilyTask:
                return familyTaskControl;
            case UIFamilyManagerViewType.SubmitTaskPanel:
                return myFamilySubmitTaskControl;
            case UIFamilyManagerViewType.Gift:
                return familyGiftListTabControl;
            case UIFamilyManagerViewType.GiftServerPackFrmPanel:
                return familyGiftSelectMemberControl;
            case UIFamilyManagerViewType.REWARD_GOODS_PANEL:
                return familyDacneRewardGoodsPanel;
            case UIFamilyManagerViewType.BACKPACK:
                return backPackTabControl;
            case UIFamilyManagerViewType.WING:
                return familyWingUpgradeControl;
            case UIFamilyManagerViewType.TeamInvite:
                return teamInviteControl;
            default:
                // NONE, FAMILY_VIEW_LIVENESS and FamilyBossView have no window here.
                return null;
        }
    }

    /// <summary>Opens the backpack over the map; the joystick is off while it is up.</summary>
    public void OpenBackPack()
    {
        // The window is shown first, and then subscribers are told to hide the joystick.
        ChangeViewType(UIFamilyManagerViewType.BACKPACK);
        EnableJoyStick(false);
    }

    /// <summary>Opens the team activity screen over the map.</summary>
    public void ChangeToTeamActivity()
    {
        // This hides the current window even when it is already the team activity window, which is
        // then shown again below.
        if (mCurrentViewControl != null)
        {
            SwitchControl(mCurrentViewControl, false);
        }
        // Reading the property loads the team activity window on first use; storing it lets
        // ChangeViewType hide it later.
        mCurrentViewControl = teamActivityControl;
        SwitchControl(mCurrentViewControl, true);
    }

    /// <summary>Hides the common fusion collection and tells the windows under it.</summary>
    public void CloseFusionCollectionCommon()
    {
        // The field is used so that closing a collection never opened does not load it.
        SwitchControl(mFusionCollectionCommonControl, false);
        // This public delegate field can be assigned, replaced or cleared by any caller; it runs
        // after the window is hidden, and only if something is set.
        if (closeFusionCommonEvent != null)
        {
            closeFusionCommonEvent();
        }
    }

    /// <summary>
    /// Shows or hides the map's main screen (its buttons and joystick) while a guild window is up.
    /// </summary>
    public void SwitchMainControlEnable(bool enable)
    {
        // Enabling uses the property, which loads the main screen if needed; disabling uses the
        // field, so nothing is loaded just to hide it.
        SwitchControl(enable ? familyMapMainControl : mFamilyMapMainControl, enable);
    }

    /// <summary>
    /// Asks the main screen to show or hide the joystick, for dialogs that leave the map visible.
    /// </summary>
    public void EnableJoyStick(bool enable)
    {
        // With no subscribers the event is null and the call does nothing; the event can only be
        // raised from inside this class, so this method is its only trigger.
        if (EnableJoyStickEvent != null)
        {
            EnableJoyStickEvent(enable);
        }
    }

    /// <summary>
    /// Hides the window of a view; a window never loaded has nothing to hide. The task NPC, shop,
    /// gift and wing windows are closed back to the map, so the main screen comes back with them.
    /// </summary>
    public void CloseControl(UIFamilyManagerViewType viewType)
    {
        // CloseControl does not touch mCurrentViewControl, so after closing here, the next
        // ChangeViewType still hides the old window once more.
        switch (viewType)
        {
            // MAIN_PANEL_TYPE is the task NPC window, the same one ChangeViewType opens for this
            // view.
            case UIFamilyManagerViewType.MAIN_PANEL_TYPE:
                SwitchControl(mFamilyTaskNPCControl, false);
                SwitchMainControlEnable(true);
                break;
            case UIFamilyManagerViewType.VT_MY_FAMILY:
                // My guild and the guild list are opened from the map's main screen, which hid
                // itself then; their back buttons only close them, so the main screen comes back here.
                SwitchControl(mMyFamilyTabControl, false);
                SwitchMainControlEnable(true);
                break;
            case UIFamilyManagerViewType.FAMILY_AREA_CONTAINER:
                SwitchControl(mFamilyListTabControl, false);
                SwitchMainControlEnable(true);
                break;
            case UIFamilyManagerViewType.Npc:
                SwitchControl(mInteralNPCControl, false);
                break;
            case UIFamilyManagerViewType.UIBuildingManageFrame:
                SwitchControl(mBuildingManangeControl, false);
                break;
            case UIFamilyManagerViewType.UIBuildingBgFrame:
                SwitchControl(mFamilyBuildingTopBarControl, false);
                break;
            case UIFamilyManagerViewType.FAMILY_RESTROOM:
                // The rest room is opened from the building list (which closed itself then) and,
                // unlike the library, store and factory, does not reopen it on close: back to it here.
                SwitchControl(mFamilyRestRoomControl, false);
                // The property loads the building list if it was never loaded, and its
                // controlEnabled is set directly rather than through SwitchControl.
                buildingManangeControl.controlEnabled = true;
                break;
            case UIFamilyManagerViewType.FAMILY_LIBRARY:
                SwitchControl(mFamilyLibraryControl, false);
                break;
            case UIFamilyManagerViewType.BuildingProcessingFactory:
                SwitchControl(mFamilyProcessingFactoryControl, false);
                break;
            case UIFamilyManagerViewType.FamilyWingItemFusionControl:
                SwitchControl(mFamilyWingItemFusionControl, false);
                break;
            case UIFamilyManagerViewType.E_FAMILY_MANAGER_STORE:
                SwitchControl(mFamilyStoreControl, false);
                break;
            // CONTRIBUTION_SHOP, which opens the same shop window, has no case and falls to
            // default, so closing that view hides nothing.
            case UIFamilyManagerViewType.FamilyShop:
                SwitchControl(mMyFamilyShopControl, false);
                SwitchMainControlEnable(true);
                break;
            case UIFamilyManagerViewType.UIFamilyTask:
                SwitchControl(mFamilyTaskControl, false);
                break;
            case UIFamilyManagerViewType.SubmitTaskPanel:
                SwitchControl(mMyFamilySubmitTaskControl, false);
                break;
            case UIFamilyManagerViewType.Gift:
                SwitchControl(mFamilyGiftListTabControl, false);
                SwitchMainControlEnable(true);
                break;
            case UIFamilyManagerViewType.GiftServerPackFrmPanel:
                SwitchControl(mFamilyGiftSelectMemberControl, false);
                break;
            case UIFamilyManagerViewType.REWARD_GOODS_PANEL:
                SwitchControl(mFamilyDacneRewardGoodsPanel, false);
                break;
            // The collection is hidden first, then the backpack tab. The joystick hidden by
            // OpenBackPack is not restored here and returns only through a later
            // EnableJoyStick(true).
            case UIFamilyManagerViewType.BACKPACK:
                SwitchControl(mBackPackCollectionControl, false);
                SwitchControl(mBackPackTabControl, false);
                break;
            case UIFamilyManagerViewType.WING:
                SwitchControl(mFamilyWingUpgradeControl, false);
                SwitchMainControlEnable(true);
                break;
            // This default covers NONE, CONTRIBUTION_SHOP, FAMILY_VIEW_LIVENESS, FamilyBossView
            // and TeamInvite; TeamInvite's window, opened by ChangeViewType, is left as it is.
            default:
                break;
        }
    }
}
