namespace PkgCS
{
    /// <summary>What a share is about, as the game tells the platform share it sends.</summary>
    public enum ShareLogicType
    {
        SHARE_LOGIC_TYPE_ACTIVITY,
        SHARE_LOGIC_INVITE_FRIEND,
        EventPaySport
    }
}
