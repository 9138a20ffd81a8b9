/// <summary>Whether the hall shown is a friend's hall (visited) rather than the player's own.</summary>
public class FriendHallManager
{
    /// <summary>Set while a friend's hall is shown; the screens then only show, and do not change, the heroes.</summary>
    public static bool IsFriendHall;
}
