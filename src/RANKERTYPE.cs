/// <summary>Which friend ranking a ranked player comes from.</summary>
public enum RANKERTYPE
{
    /// <summary>A friend from the sign-in platform.</summary>
    RANKERTYPE_FRIEND,
    /// <summary>A friend made in the game.</summary>
    RANKERTYPE_GAME_FRIEND
}
