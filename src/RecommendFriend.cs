/// <summary>A player recommended as a friend, or found by role id.</summary>
public class RecommendFriend : Friend
{
    public uint worldID;
}
