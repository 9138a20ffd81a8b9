/// <summary>The action a share tells the platform the player did.</summary>
public enum ShareAct
{
    Invite,
    AWARDS_GOT,
    SPORT
}
