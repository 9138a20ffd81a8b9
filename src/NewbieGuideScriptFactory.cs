/// <summary>
/// Maps each guide step type to the component that runs it. AddScript attaches a new instance of
/// the matching class to gameObject and returns it as a NewbieGuideBaseScript. For any type without
/// a case it returns null and leaves gameObject untouched. A new step type needs both an enum value
/// and a case here, because an unlisted value fails silently with null. Many enum names differ from
/// their class names, so find a step by its case rather than by guessing the class.
/// </summary>
public class NewbieGuideScriptFactory
{
    /// <summary>
    /// gameObject is used by every listed case, so it must be a live object; only the default path
    /// ignores it. A null result means the type has no case.
    /// </summary>
    public static NewbieGuideBaseScript AddScript(NewbieGuideScriptType type, UnityEngine.GameObject gameObject)
    {
        switch (type)
        {
            // The Tabbar part of the enum name is dropped from the class name here, as it is for
            // ClickHallDeployTabbar and ClickHallFriendTabbar below.
            case NewbieGuideScriptType.ClickHallFightTabbar:
                return gameObject.AddComponent<NewbieGuideClickHallFightScript>();

            case NewbieGuideScriptType.ClickAreaDungeon:
                return gameObject.AddComponent<NewbieGuideClickAreaDungeonScript>();

            // The created script waits for a click on the chapter dungeon entry from
            // hallDungeonControl, and reports an error if that entry is missing.
            case NewbieGuideScriptType.ClickChapterDungeon:
                return gameObject.AddComponent<NewbieGuideClickChapterDungeonScript>();

            case NewbieGuideScriptType.ClickStartFight:
                return gameObject.AddComponent<NewbieGuideClickStartFightScript>();

            case NewbieGuideScriptType.TriggerCutScene:
                return gameObject.AddComponent<NewbieGuideTriggerCutSceneScript>();

            case NewbieGuideScriptType.UseSkill:
                return gameObject.AddComponent<NewbieGuideUseSkillScript>();

            case NewbieGuideScriptType.UseSummonBeast:
                return gameObject.AddComponent<NewbieGuideUseSummonBeastScript>();

            case NewbieGuideScriptType.ClickLeader:
                return gameObject.AddComponent<NewbieGuideClickLeaderScript>();

            case NewbieGuideScriptType.ClickHallDeployTabbar:
                return gameObject.AddComponent<NewbieGuideClickHallDeployScript>();

            case NewbieGuideScriptType.ClickDeployTeammateListItem:
                return gameObject.AddComponent<NewbieGuideClickDeployTeammateListItemScript>();

            case NewbieGuideScriptType.ClickDeployPosition:
                return gameObject.AddComponent<NewbieGuideClickDeployPositionScript>();

            case NewbieGuideScriptType.ClickDeployClose:
                return gameObject.AddComponent<NewbieGuideClickDeployCloseScript>();

            // ClickHallFriendTabbar drops Tabbar from its class, while ClickFriendTabbar just
            // below keeps it; they create two separate classes.
            case NewbieGuideScriptType.ClickHallFriendTabbar:
                return gameObject.AddComponent<NewbieGuideClickHallFriendScript>();

            case NewbieGuideScriptType.ClickFriendTabbar:
                return gameObject.AddComponent<NewbieGuideClickFriendTabbarScript>();

            case NewbieGuideScriptType.ClickAddFriend:
                return gameObject.AddComponent<NewbieGuideClickAddFriendScript>();

            // The Box3 part of the enum name does not appear in the class name.
            case NewbieGuideScriptType.ClickMessageBox3Confirm:
                return gameObject.AddComponent<NewbieGuideClickMessageConfirmScript>();

            case NewbieGuideScriptType.ClickFriendClose:
                return gameObject.AddComponent<NewbieGuideClickFriendCloseScript>();

            // Pairs with ClickChapterDungeon: this script targets the dungeon panel close button,
            // taken from the same hallDungeonControl.
            case NewbieGuideScriptType.ClickChapterDungeonClose:
                return gameObject.AddComponent<NewbieGuideClickChapterDungeonCloseScript>();

            case NewbieGuideScriptType.ClickAreaDungeonClose:
                return gameObject.AddComponent<NewbieGuideClickAreaDungeonCloseScript>();

            case NewbieGuideScriptType.SlideHall:
                return gameObject.AddComponent<NewbieGuideSlideHallScript>();

            case NewbieGuideScriptType.ClickLeaderTabbar:
                return gameObject.AddComponent<NewbieGuideClickLeaderTabbarScript>();

            // This value creates the LeaderAdvanceConfirm script even though its name ends in
            // Tabbar. The value named ClickLeaderAdvanceConfirm further down creates
            // NewbieGuideClickAwakeScript instead.
            case NewbieGuideScriptType.NewbieGuideClickLeaderAdvanceTabbar:
                return gameObject.AddComponent<NewbieGuideClickLeaderAdvanceConfirmScript>();

            case NewbieGuideScriptType.ClickLeaderTabbarClose:
                return gameObject.AddComponent<NewbieGuideClickLeaderTabbarCloseScript>();

            // ShowLeaderTip creates the leader advance tip script; Advance is absent from the enum
            // name.
            case NewbieGuideScriptType.ShowLeaderTip:
                return gameObject.AddComponent<NewbieGuideShowLeaderAdvanceTipScript>();

            case NewbieGuideScriptType.ClickTrialFight:
                return gameObject.AddComponent<NewbieGuideClickTrialFightScript>();

            case NewbieGuideScriptType.ClickHallNpc:
                return gameObject.AddComponent<NewbieGuideClickHallNpcScript>();

            case NewbieGuideScriptType.ClickSummonBeastTabbar:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastTabbarScript>();

            // Some enum values carry the NewbieGuide prefix and some do not, while every class
            // created in this switch has it.
            case NewbieGuideScriptType.NewbieGuideClickSummonBeastStrengthenTabListItem:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastStrengthenTabListItemScript>();

            // From here through ClickTeammateCollectionClose, each class is the enum name with
            // NewbieGuide in front and Script at the end.
            case NewbieGuideScriptType.ClickSummonBeastStrengthenConfirm:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastStrengthenConfirmScript>();

            case NewbieGuideScriptType.ClickSummonBeastDetailTabListItem:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastDetailTabListItemScript>();

            case NewbieGuideScriptType.ClickSummonBeastEquipConfirm:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastEquipConfirmScript>();

            case NewbieGuideScriptType.ClickSummonBeastTabbarClose:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastTabbarCloseScript>();

            case NewbieGuideScriptType.ClickTeammateCollectionListItem:
                return gameObject.AddComponent<NewbieGuideClickTeammateCollectionListItemScript>();

            case NewbieGuideScriptType.ClickTeammateCombineConfirm:
                return gameObject.AddComponent<NewbieGuideClickTeammateCombineConfirmScript>();

            case NewbieGuideScriptType.ClickTeammateTabbarClose:
                return gameObject.AddComponent<NewbieGuideClickTeammateTabbarCloseScript>();

            case NewbieGuideScriptType.ClickTeammateCollectionClose:
                return gameObject.AddComponent<NewbieGuideClickTeammateCollectionCloseScript>();

            case NewbieGuideScriptType.ShowAreaDungeonTip:
                return gameObject.AddComponent<NewbieGuideShowAreaDungeonTipScript>();

            // The created script finds the NPC through UIHallManager's hallArenaControl. A missing
            // NPC ends in an error instead of initialization.
            case NewbieGuideScriptType.ClickArenaNPC:
                return gameObject.AddComponent<NewbieGuideClickArenaNPCScript>();

            // Unlike ClickArenaNPC, the start button is looked up through the
            // UIHallManagerRegister singleton rather than UIHallManager.
            case NewbieGuideScriptType.ClickArenaStart:
                return gameObject.AddComponent<NewbieGuideClickArenaStartScript>();

            case NewbieGuideScriptType.UseGank:
                return gameObject.AddComponent<NewbieGuideUseGankScript>();

            case NewbieGuideScriptType.ClickEquipmentListSlot:
                return gameObject.AddComponent<NewbieGuideClickEquipmentListSlotScript>();
            case NewbieGuideScriptType.ClickEquipmentBagListItem:
                return gameObject.AddComponent<NewbieGuideClickEquipmentBagListItemScript>();

            case NewbieGuideScriptType.ClickSkillUpgrade:
                return gameObject.AddComponent<NewbieGuideClickSkillUpgradeScript>();

            case NewbieGuideScriptType.ShowSkillTip:
                return gameObject.AddComponent<NewbieGuideShowSkillTipScript>();

            case NewbieGuideScriptType.ClickSmithyCollectionListItem:
                return gameObject.AddComponent<NewbieGuideClickSmithyCollectionListItemScript>();

            case NewbieGuideScriptType.ClickEquipmentStrengthenConfirm:
                return gameObject.AddComponent<NewbieGuideClickEquipmentStrengthenConfirmScript>();

            // Panel in the enum name becomes Tabbar in the class name, here and for the smithy
            // collection close case below.
            case NewbieGuideScriptType.ClickEquipmentPanelClose:
                return gameObject.AddComponent<NewbieGuideClickEquipmentTabbarCloseScript>();

            case NewbieGuideScriptType.ClickSmithyCollectionPanelClose:
                return gameObject.AddComponent<NewbieGuideClickSmithyCollectionTabbarCloseScript>();

            case NewbieGuideScriptType.ShowDailyActivityTip:
                return gameObject.AddComponent<NewbieGuideShowDailyActivityTipScript>();

            case NewbieGuideScriptType.ClickTeammateTabbar:
                return gameObject.AddComponent<NewbieGuideClickTeammateTabbarScript>();

            case NewbieGuideScriptType.NewbieGuideClickTeammateUpgradeListItem:
                return gameObject.AddComponent<NewbieGuideClickTeammateUpgradeListItemScript>();

            case NewbieGuideScriptType.ClickTeammateUpgradeConfirm:
                return gameObject.AddComponent<NewbieGuideClickTeammateUpgradeConfirmScript>();

            case NewbieGuideScriptType.ClickTeammateCollectionListEnableCombineItem:
                return gameObject.AddComponent<NewbieGuideClickTeammateCollectionListEnableCombineItemScript>();

            // The class adds Click to the enum name, while the GoToNext value below already
            // carries it.
            case NewbieGuideScriptType.BattleEvaluationReturnHall:
                return gameObject.AddComponent<NewbieGuideClickBattleEvaluationReturnHallScript>();

			case NewbieGuideScriptType.NewbieGuideClickBattleEvaluationGoToNext:
				return gameObject.AddComponent<NewbieGuideClickBattleEvaluationGoToNextScript>();

            // This class has no Script suffix, unlike most classes created in this switch.
            case NewbieGuideScriptType.WaitToHall:
                return gameObject.AddComponent<NewbieGuideWaitToHall>();

            // The enum spells Difficutl and the class spells Difficult, so a text search for one
            // misses the other.
            case NewbieGuideScriptType.NewbieGuideClickDungeonDifficutlTab:
                return gameObject.AddComponent<NewbieGuideClickDungeonDifficultTabScript>();

            case NewbieGuideScriptType.NewbieGuideClickDeployUpgrade:
                return gameObject.AddComponent<NewbieGuideClickDeployUpgradeScript>();

            case NewbieGuideScriptType.NewbieGuideClickLottery:
                return gameObject.AddComponent<NewbieGuideClickLotteryScript>();

            case NewbieGuideScriptType.NewbieGuideClickLotteryRewardConfirm:
                return gameObject.AddComponent<NewbieGuideClickLotteryRewardConfirmScript>();

            case NewbieGuideScriptType.NewbieGuideClickLotteryClose:
                return gameObject.AddComponent<NewbieGuideClickLotteryCloseScript>();

            case NewbieGuideScriptType.ClickGankTarget:
                return gameObject.AddComponent<NewbieGuideClickGankTargetScript>();

            case NewbieGuideScriptType.ClickTeammateCollectionStateChange:
                return gameObject.AddComponent<NewbieGuideClickTeammateCollectionStateChangeScript>();

            case NewbieGuideScriptType.NewbieGuideClickSkillStudy:
                return gameObject.AddComponent<NewbieGuideClickSkillStudyScript>();

            case NewbieGuideScriptType.NewbieGuideClickSkillEquip:
                return gameObject.AddComponent<NewbieGuideClickSkillEquipScript>();

            // NewbieGuideClickHallMenu creates NewbieGuideClickMenuScript, a different class from
            // the NewbieGuideClickMenuTabbarScript created for ClickMenuTabbar.
            case NewbieGuideScriptType.NewbieGuideClickHallMenu: 
                return gameObject.AddComponent<NewbieGuideClickMenuScript>();

            // The created script's Initialize does nothing but call base.Error with a message.
            case NewbieGuideScriptType.NewbieGuideClickAchievement:
                return gameObject.AddComponent<NewbieGuideClickAchievementScript>();

            // The created script waits for a click on the reward button from
            // hallAchievementControl, and reports an error when the button is missing.
            case NewbieGuideScriptType.NewbieGuideClickAchievementReward:
                return gameObject.AddComponent<NewbieGuideClickAchievementRewardScript>();

            // Like NewbieGuideClickAchievement, this script's Initialize only calls base.Error.
            case NewbieGuideScriptType.NewbieGuideClickAchievementClose:
                return gameObject.AddComponent<NewbieGuideClickAchievementCloseScript>();

            case NewbieGuideScriptType.NewbieGuideClickLotteryBox:
                return gameObject.AddComponent<NewbieGuideClickLotteryBoxScript>();

            // FightTab from the enum name is absent from the class name.
            case NewbieGuideScriptType.NewbieGuideClickArenaDeployFightTab:
                return gameObject.AddComponent<NewbieGuideClickArenaDeployScript>();

            case NewbieGuideScriptType.NewbieGuideTriggerEnemySkill:
                return gameObject.AddComponent<NewbieGuideTriggerEnemySkillScript>();

            case NewbieGuideScriptType.NewbieGuideDisableEnemy:
                return gameObject.AddComponent<NewbieGuideDisableEnemyScript>();

            case NewbieGuideScriptType.ClickEquipmentConfirm:
                return gameObject.AddComponent<NewbieGuideClickEquipmentConfirmScript>();

            case NewbieGuideScriptType.ClickSkillSlotItem:
                return gameObject.AddComponent<NewbieGuideClickSkillSlotItemScript>();

            case NewbieGuideScriptType.ClickMenuTabbar:
                return gameObject.AddComponent<NewbieGuideClickMenuTabbarScript>();

            case NewbieGuideScriptType.ClickRewardTabbar:
                return gameObject.AddComponent<NewbieGuideClickRewardTabbarScript>();

            case NewbieGuideScriptType.ClickRewardClose:
                return gameObject.AddComponent<NewbieGuideClickRewardCloseScript>();

            case NewbieGuideScriptType.Empty:
                return gameObject.AddComponent<NewbieGuideEmptyScript>();

            // This value creates NewbieGuideClickAwakeScript. The LeaderAdvanceConfirm script
            // belongs to NewbieGuideClickLeaderAdvanceTabbar above, and
            // NewbieGuideClickAwakeConfirm below creates yet another class.
            case NewbieGuideScriptType.ClickLeaderAdvanceConfirm:
                return gameObject.AddComponent<NewbieGuideClickAwakeScript>();

            case NewbieGuideScriptType.ClickSmithyCollectionListEnableCombineItem:
                return gameObject.AddComponent<NewbieGuideClickSmithyCollectionListEnableCombineItemScript>();

            case NewbieGuideScriptType.ClickEquipmentCombine:
                return gameObject.AddComponent<NewbieGuideClickEquipmentCombineScript>();

            case NewbieGuideScriptType.ClickStrengthenEnableEquipment:
                return gameObject.AddComponent<NewbieGuideClickStrengthenEnableEquipmentScript>();

            case NewbieGuideScriptType.ClickSummonBeastCombineEnableTabbar:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastCombineEnableTabbarScript>();

            case NewbieGuideScriptType.NewbieGuideClickTeammateCollectionListEnableStrengthenItem:
                return gameObject.AddComponent<NewbieGuideClickTeammateCollectionListEnableStrengthenItemScript>();

            case NewbieGuideScriptType.NewbieGuideClickTeammateStrengthenConfirm:
                return gameObject.AddComponent<NewbieGuideClickTeammateStrengthenConfirmScript>();

            case NewbieGuideScriptType.NewbieGuideDisableGankTarget:
                return gameObject.AddComponent<NewbieGuideDisableGankTargetScript>();

            case NewbieGuideScriptType.NewbieGuideRemoveDisableEnemySkill:
                return gameObject.AddComponent<NewbieGuideRemoveDisableEnemySkillScript>();

            // Disable and RemoveDisable values create separate classes, as with
            // NewbieGuideDisablePlayerSkill here and NewbieGuideRemoveDisablePlayerSkill next.
            case NewbieGuideScriptType.NewbieGuideDisablePlayerSkill:
                return gameObject.AddComponent<NewbieGuideDisablePlayerSkillScript>();

            case NewbieGuideScriptType.NewbieGuideRemoveDisablePlayerSkill:
                return gameObject.AddComponent<NewbieGuideRemoveDisablePlayerSkillScript>();

            case NewbieGuideScriptType.NewbieGuideTriggerWeakGuide:
                return gameObject.AddComponent<NewbieGuideTriggerWeakGuideScript>();

            case NewbieGuideScriptType.NewbieGuideRotateAreaMap:
                return gameObject.AddComponent<NewbieGuideRotateAreaMapScript>();

            case NewbieGuideScriptType.NewbieGuideRemoveWeakGuide:
                return gameObject.AddComponent<NewbieGuideRemoveWeakGuideScript>();

            // NewbieGuideToBeSeen creates the battle camera click script, whose name shares
            // nothing with the enum value.
            case NewbieGuideScriptType.NewbieGuideToBeSeen:
                return gameObject.AddComponent<NewbieGuideClickBattleCameraScript>();

            case NewbieGuideScriptType.NewbieGuideSlideBattleCamera:
                return gameObject.AddComponent<NewbieGuideSlideBattleCameraScript>();

            // The class name is spelled Confrim, so search for that spelling when looking for this
            // step's code.
            case NewbieGuideScriptType.ClickDeployUpgradeConfirm:
                return gameObject.AddComponent<NewbieGuideClickDeployUpgradeConfrimScript>();

            // EnableClickBattleCamera and DisableClickBattleCamera below create two separate
            // classes, not one script with a flag.
            case NewbieGuideScriptType.NewbieGuideEnableClickBattleCamera:
                return gameObject.AddComponent<NewbieGuideEnableClickBattleCameraScript>();

            case NewbieGuideScriptType.NewbieGuideDisableClickBattleCamera:
                return gameObject.AddComponent<NewbieGuideDisableClickBattleCameraScript>();

            case NewbieGuideScriptType.NewbieGuideClickTeammateUpgradeTabbar:
                return gameObject.AddComponent<NewbieGuideClickTeammateUpgradeTabbarScript>();

            // The created script waits for a click on the awake button from leaderInfoTabControl.
            // It is not the class created for ClickLeaderAdvanceConfirm.
            case NewbieGuideScriptType.NewbieGuideClickAwakeConfirm:
                return gameObject.AddComponent<NewbieGuideClickAwakeConfirmScript>();

            // The created script calls base.Initialize and CompleteHandler, then triggers
            // CallSummon on the battle main panel, so it never waits for a click.
            case NewbieGuideScriptType.NewbieGuideCallSummonBeast:
                return gameObject.AddComponent<NewbieGuideCallSummonBeastScript>();

            case NewbieGuideScriptType.NewbieGuideStopGank:
                return gameObject.AddComponent<NewbieGuideStopGankScript>();

            case NewbieGuideScriptType.NewbieGuideDeadActor:
                return gameObject.AddComponent<NewbieGuideDeadActorScript>();

            case NewbieGuideScriptType.NewbieGuideSwitchSummonBeast:
                return gameObject.AddComponent<NewbieGuideSwitchSummonBeastScript>();

            case NewbieGuideScriptType.NewbieGuidePlayGankAge:
                return gameObject.AddComponent<NewbieGuidePlayGankAgeScript>();

            // The created script sets DependScriptIds on its config to null before looking up the
            // continue fight button on the battle board.
            case NewbieGuideScriptType.ClickContinueFight:
                return gameObject.AddComponent<NewbieGuideClickContinueFightScript>();

            // The enum spells Cick while the class spells Click.
            case NewbieGuideScriptType.NewbieGuideCickRestartFight:
                return gameObject.AddComponent<NewbieGuideClickRestartFightScript>();

            case NewbieGuideScriptType.NewbieGuideClickDeployUpgradeReturn:
                return gameObject.AddComponent<NewbieGuideClickDeployUpgradeReturnScript>();

            case NewbieGuideScriptType.NewbieGuideClickDungeonProgressAward:
                return gameObject.AddComponent<NewbieGuideClickDungeonProgressAwardScript>();

            case NewbieGuideScriptType.NewbieGuideClickDungeonProgressAwardConfirm:
                return gameObject.AddComponent<NewbieGuideClickDungeonProgressAwardConfirmScript>();

            case NewbieGuideScriptType.NewbieGuideClickDailyTaskAward:
                return gameObject.AddComponent<NewbieGuideClickDailyTaskAwardScript>();

            case NewbieGuideScriptType.NewbieGuideClickDailyTaskAwardConfirm:
                return gameObject.AddComponent<NewbieGuideClickDailyTaskAwardConfirmScript>();

            case NewbieGuideScriptType.NewbieGuideClickExtendedMenu:
                return gameObject.AddComponent<NewbieGuideClickExtendedMenuScript>();

            case NewbieGuideScriptType.NewbieGuideClickDailySign:
                return gameObject.AddComponent<NewbieGuideClickDailySignScript>();

            // The created script reads Param[0] of the step config as a uint activity ID to choose
            // which list entry to highlight.
            case NewbieGuideScriptType.NewbieGuideClickActivityListItem:
                return gameObject.AddComponent<NewbieGuideClickActivityListItemScript>();

            // The created script looks up one button from activityControl without any config
            // parameter, unlike the list item case above.
            case NewbieGuideScriptType.NewbieGuideClickActivitySingleButton:
                return gameObject.AddComponent<NewbieGuideClickActivitySingleButtonScript>();

            // World boss steps from here through NewbieGuideClickWorldBossDoor each create the
            // class with the same name plus Script.
            case NewbieGuideScriptType.NewbieGuideClickWorldBossFight:
                return gameObject.AddComponent<NewbieGuideClickWorldBossFightScript>();

            case NewbieGuideScriptType.NewbieGuideWaitToWorldBossHall:
                return gameObject.AddComponent<NewbieGuideWaitToWorldBossHallScript>();

            case NewbieGuideScriptType.NewbieGuideHideWorldBossUI:
                return gameObject.AddComponent<NewbieGuideHideWorldBossUIScript>();

            case NewbieGuideScriptType.NewbieGuideClickWorldBossDoor:
                return gameObject.AddComponent<NewbieGuideClickWorldBossDoorScript>();

            // Param[0] of 0 adds gkGankCost to the gank factor. Otherwise Param[1] of 1 sets
            // GankFactor to Param[0]. Then the step completes at once.
            case NewbieGuideScriptType.NewbieGuideAddGankValue:
                return gameObject.AddComponent<NewbieGuideAddGankValueScript>();

            case NewbieGuideScriptType.NewbieGuideRefreshArenaNPC:
                return gameObject.AddComponent<NewbieGuideRefreshArenaNPCScript>();

            // Button from the enum name is dropped from the class name.
            case NewbieGuideScriptType.NewbieGuideClickArenaDeployCloseButton:
                return gameObject.AddComponent<NewbieGuideClickArenaDeployCloseScript>();

            case NewbieGuideScriptType.NewbieGuideWaitArenaEnd:
                return gameObject.AddComponent<NewbieGuideWaitArenaEndScript>();

            case NewbieGuideScriptType.NewbieGuideWaitWorldBossEnd:
                return gameObject.AddComponent<NewbieGuideWaitWorldBossEndScript>();

            // The created script uses activityControl's sign close object as its click target.
            case NewbieGuideScriptType.NewbieGuideClickDailySignClose:
                return gameObject.AddComponent<NewbieGuideClickDailySignCloseScript>();

            case NewbieGuideScriptType.NewbieGuideClickMonthSign:
                return gameObject.AddComponent<NewbieGuideClickMonthSignScript>();

            // The confirm target is looked up on battleBoardControl through UIBattleBoardRegister,
            // the same control ClickContinueFight uses.
            case NewbieGuideScriptType.NewbieGuideClickArenaEndConfirm:
                return gameObject.AddComponent<NewbieGuideClickArenaEndConfirmScript>();

            // The created script switches leaderInfoTabControl to Detail view only if another view
            // is showing, then completes without a click.
            case NewbieGuideScriptType.NewbieGuideChangeToLeaderDetailState:
                return gameObject.AddComponent<NewbieGuideChangeToLeaderDetailStateScript>();

            case NewbieGuideScriptType.NewbieGuideShowHallArrow:
                return gameObject.AddComponent<NewbieGuideShowHallArrowScript>();

            // Param[0] of 0 adds QTESummonBeastCost crystals. Otherwise Param[1] of 1 sets Crystal
            // to Param[0]. The step completes at once either way.
            case NewbieGuideScriptType.NewbieGuideAddCrystal:
                return gameObject.AddComponent<NewbieGuideAddCrystalScript>();

            case NewbieGuideScriptType.NewbieGuideSlideWorldMap:
                return gameObject.AddComponent<NewbieGuideSlideWorldMapScript>();

            // Button from the enum name is dropped here as well.
            case NewbieGuideScriptType.NewbieGuideClickReturnWorldBossHallButton:
                return gameObject.AddComponent<NewbieGuideClickReturnWorldBossHallScript>();

            case NewbieGuideScriptType.NewbieGuideClickWorldBossDeployConfirm:
                return gameObject.AddComponent<NewbieGuideClickWorldBossDeployConfirmScript>();

            case NewbieGuideScriptType.NewbieGuidePopupWelcomePanel:
                return gameObject.AddComponent<NewbieGuidePopupWelcomePanelScript>();

            // Param[0] of 0 selects the owned summon material ID, and any other value the upgrade
            // material ID. Both summon beast info controls receive it through a static field
            // before the step completes.
            case NewbieGuideScriptType.NewbieGuideChangeSummonBeastTabbar:
                return gameObject.AddComponent<NewbieGuideChangeSummonBeastTabbarScript>();

            case NewbieGuideScriptType.NewbieGuideClickAnimalBattleType:
                return gameObject.AddComponent<NewbieGuideClickAnimalBattleTypeScript>();

            case NewbieGuideScriptType.NewbieGuideClickDungeonPanelEquipmentFusion:
                return gameObject.AddComponent<NewbieGuideClickDungeonPanelEquipmentFusionScript>();

            // The enum name ends at Lack, while the class adds FragmentItem.
            case NewbieGuideScriptType.NewbieGuideClickEquipmentBagListLack:
                return gameObject.AddComponent<NewbieGuideClickEquipmentBagListLackFragmentItemScript>();

            case NewbieGuideScriptType.NewbieGuideClickFusion:
                return gameObject.AddComponent<NewbieGuideClickFusionScript>();

            case NewbieGuideScriptType.NewbieGuideClickFusionExchange:
                return gameObject.AddComponent<NewbieGuideClickFusionExchangeScript>();

            case NewbieGuideScriptType.NewbieGuideClickFusionCombine:
                return gameObject.AddComponent<NewbieGuideClickFusionCombineScript>();

            // The three Piece values map in order to the fragment grab scripts: Piece1 to the grab
            // script, Piece2 to the grab player script and Piece3 to the grab reward script.
            case NewbieGuideScriptType.NewbieGuideClickPiece1:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastFragmentGrabScript>();

            case NewbieGuideScriptType.NewbieGuideClickPiece2:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastFragmentGrabPlayerScript>();

            case NewbieGuideScriptType.NewbieGuideClickPiece3:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastFragmentGrabRewardScript>();

            case NewbieGuideScriptType.NewbieGuideClickFusionEquipment:
                return gameObject.AddComponent<NewbieGuideClickFusionEquipmentScript>();

            // PieceReward creates the grab reward return script, and PieceResult below creates the
            // grab player return script, so Result pairs with the player class.
            case NewbieGuideScriptType.NewbieGuideClickPieceReward:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastFragmentGrabRewardReturnScript>();

            case NewbieGuideScriptType.NewbieGuideClickPieceResult:
                return gameObject.AddComponent<NewbieGuideClickSummonBeastFragmentGrabPlayerReturnScript>();

            // Back in the enum name becomes Return in the class name.
            case NewbieGuideScriptType.NewbieGuideClickFusionBack:
                return gameObject.AddComponent<NewbieGuideClickFusionReturnScript>();

            // Battle setup values from here through NewbieGuideSetEnemyUseSkillAddAdditionalRage
            // each create the class with the same name plus Script.
            case NewbieGuideScriptType.NewbieGuideDisableAI:
                return gameObject.AddComponent<NewbieGuideDisableAIScript>();

            case NewbieGuideScriptType.NewbieGuideNormalAttack:
                return gameObject.AddComponent<NewbieGuideNormalAttackScript>();

            case NewbieGuideScriptType.NewbieGuideSetPlayerSkillRageMaxLimit:
                return gameObject.AddComponent<NewbieGuideSetPlayerSkillRageMaxLimitScript>();

            // Nomal is spelled the same way in the enum and the class, so searching for Normal
            // will not find this step.
            case NewbieGuideScriptType.NewbieGuideSetEnemyUseSkillAfterNomalAttack:
                return gameObject.AddComponent<NewbieGuideSetEnemyUseSkillAfterNomalAttackScript>();

            case NewbieGuideScriptType.NewbieGuideSetNormalAttackConstantTarget:
                return gameObject.AddComponent<NewbieGuideSetNormalAttackConstantTargetScript>();

            case NewbieGuideScriptType.NewbieGuideShowPlayerHatred:
                return gameObject.AddComponent<NewbieGuideShowPlayerHatredScript>();

            case NewbieGuideScriptType.NewbieGuideSetEnemyHpMinLimit:
                return gameObject.AddComponent<NewbieGuideSetEnemyHpMinLimitScript>();

            case NewbieGuideScriptType.NewbieGuideSetEnemyUseSkillAddAdditionalRage:
                return gameObject.AddComponent<NewbieGuideSetEnemyUseSkillAddAdditionalRageScript>();

            case NewbieGuideScriptType.NewbieGuideClickGetTask:
                return gameObject.AddComponent<NewbieGuideClickGetTaskScript>();

            case NewbieGuideScriptType.NewbieGuideClickDungeonHero:
                return gameObject.AddComponent<NewbieGuideClickDungeonHeroScript>();

            case NewbieGuideScriptType.NewbieGuideClickNormalDungeonDeploy:
                return gameObject.AddComponent<NewbieGuideClickNormalDungeonDeployScript>();

            // The long enum name shortens to NewbieGuideClickNormalDungeonDeployBenchScript; the
            // CharacterItemTwo part does not appear in the class.
            case NewbieGuideScriptType.NewbieGuideClickNormalDungeonDeployBenchCharacterItemTwo:
                return gameObject.AddComponent<NewbieGuideClickNormalDungeonDeployBenchScript>();

            case NewbieGuideScriptType.NewbieGuideClickNormalDungeonDeployEmptyItem:
                return gameObject.AddComponent<NewbieGuideClickNormalDungeonDeployEmptyItemScript>();

            case NewbieGuideScriptType.NewbieGuideClickNormalDungeonDeployConfirm:
                return gameObject.AddComponent<NewbieGuideClickNormalDungeonDeployConfirmScript>();

            case NewbieGuideScriptType.NewbieGuideSetAnalyticsNewbieguideComplete:
                return gameObject.AddComponent<NewbieGuideSetAnalyticsNewbieguideCompleteScript>();

            // From here to the last case, each enum value creates a class with exactly the same
            // name and no Script suffix.
            case NewbieGuideScriptType.NewbieGuideClickNewChouJiang:
                return gameObject.AddComponent<NewbieGuideClickNewChouJiang>();

            case NewbieGuideScriptType.NewbieGuideClickNewJinBiChouJiang:
                return gameObject.AddComponent<NewbieGuideClickNewJinBiChouJiang>();

            case NewbieGuideScriptType.NewbieGuideClickNewJinBiChou1Jiang:
                return gameObject.AddComponent<NewbieGuideClickNewJinBiChou1Jiang>();

            case NewbieGuideScriptType.NewbieGuideClickCloseNewChouJiangResult:
                return gameObject.AddComponent<NewbieGuideClickCloseNewChouJiangResult>();

            case NewbieGuideScriptType.NewbieGuideClickCloseNewChouJiang:
                return gameObject.AddComponent<NewbieGuideClickCloseNewChouJiang>();

            case NewbieGuideScriptType.NewbieGuideClickNewZuanShiChouJiang:
                return gameObject.AddComponent<NewbieGuideClickNewZuanShiChouJiang>();

            case NewbieGuideScriptType.NewbieGuideClickGongHui:
                return gameObject.AddComponent<NewbieGuideClickGongHui>();

            case NewbieGuideScriptType.NewbieGuideClickGongHuiLeft:
                return gameObject.AddComponent<NewbieGuideClickGongHuiLeft>();

            case NewbieGuideScriptType.NewbieGuideClickGongHuiRight:
                return gameObject.AddComponent<NewbieGuideClickGongHuiRight>();

            // NewbieGuideClickBackGongHuiMain and NewbieGuideClickBackGongHuiMain1 further down
            // are two distinct classes.
            case NewbieGuideScriptType.NewbieGuideClickBackGongHuiMain:
                return gameObject.AddComponent<NewbieGuideClickBackGongHuiMain>();

            case NewbieGuideScriptType.NewbieGuideClickYuYi:
                return gameObject.AddComponent<NewbieGuideClickYuYi>();

            case NewbieGuideScriptType.NewbieGuideClickKuangZhan:
                return gameObject.AddComponent<NewbieGuideClickKuangZhan>();

            case NewbieGuideScriptType.NewbieGuideClickSaoDang:
                return gameObject.AddComponent<NewbieGuideClickSaoDang>();

            case NewbieGuideScriptType.NewbieGuideClickZhengXing:
                return gameObject.AddComponent<NewbieGuideClickZhengXing>();

            case NewbieGuideScriptType.NewbieGuideClickBackGongHuiMain1:
                return gameObject.AddComponent<NewbieGuideClickBackGongHuiMain1>();

            case NewbieGuideScriptType.NewbieGuideClickPingJia:
                return gameObject.AddComponent<NewbieGuideClickPingJia>();

            // The SoulLink values through NewbieGuideClickSoulLinkActiveSkill create seven
            // distinct classes, one per value.
            case NewbieGuideScriptType.NewbieGuideClickSoulLink:
                return gameObject.AddComponent<NewbieGuideClickSoulLink>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkMaster:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkMaster>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkDetailSlaverIcon:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkDetailSlaverIcon>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkChooseSlaver:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkChooseSlaver>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkTab:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkTab>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkBack:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkBack>();

            case NewbieGuideScriptType.NewbieGuideClickSoulLinkActiveSkill:
                return gameObject.AddComponent<NewbieGuideClickSoulLinkActiveSkill>();

            // Any value without a case lands here and yields null, with nothing added to
            // gameObject. This includes an integer cast to the enum that names no member.
            default:
                return null;
        }
    }
}
