/// <summary>
/// The founding screen's friend tabs (by tab index): the player's game friends, and its social
/// platform friends.
/// </summary>
public enum FamilyFriendType
{
    FamilyInvitedType_RoleFriend = 0,
    FamilyInvitedType_SocialFriend = 1,
}
