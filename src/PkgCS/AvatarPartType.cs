namespace PkgCS
{
    /// <summary>
    /// An avatar slot, numbered like the slots of an avatar config (UICreateRoleControl casts the
    /// slot index to it). The slot names come with the avatar screens that use them.
    /// </summary>
    public enum AvatarPartType
    {
    }
}
