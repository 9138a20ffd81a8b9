/// <summary>A friend request another player sent to this role.</summary>
public class FriendInvite : Friend
{
}
