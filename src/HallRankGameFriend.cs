/// <summary>A friend made in the game, as the game-friend ranking lists it.</summary>
public class HallRankGameFriend : HallRankFriend
{
}
