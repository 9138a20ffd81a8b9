/// <summary>
/// The guild map's views: the windows UIFamilyManager opens, closes, or returns to when the map
/// is entered again (NONE: just the map).
/// </summary>
public enum UIFamilyManagerViewType
{
    NONE,
    MAIN_PANEL_TYPE,
    VT_MY_FAMILY,
    FAMILY_AREA_CONTAINER,
    Npc,
    UIBuildingManageFrame,
    UIBuildingBgFrame,
    FAMILY_RESTROOM,
    FAMILY_LIBRARY,
    BuildingProcessingFactory,
    FamilyWingItemFusionControl,
    E_FAMILY_MANAGER_STORE,
    FamilyShop,
    CONTRIBUTION_SHOP,
    UIFamilyTask,
    SubmitTaskPanel,
    Gift,
    GiftServerPackFrmPanel,
    REWARD_GOODS_PANEL,
    BACKPACK,
    WING,
    FAMILY_VIEW_LIVENESS,
    FamilyBossView,
    TeamInvite,
}
