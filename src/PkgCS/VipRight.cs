namespace PkgCS
{
    /// <summary>
    /// The rights a VIP level gives (PkgData.VipRight.adwRightValue is indexed by these), e.g. how many
    /// more friends, or how many diamond level-ups of a summon beast a day.
    /// </summary>
    public enum VIP_RIGHT_TYPE
    {
        VIP_RIGHT_FRIEND_NUM_ADD = 1,
        VIP_RIGHT_BATCH_SEND_HEART = 2,
        R_AUTO_ADD_FWING_UPGRADE_COST = 3,
        EN_VIP_RIGHT_DIAMONDFORWINGS = 4,
        VRT_SUMMONBEAST_UPGRADE_COST_DIAMOND = 5
    }
}
