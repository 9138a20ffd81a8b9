/// <summary>The role's own standing in one arena: the challenges it has left.</summary>
public class ArenaSelfPlayer
{
    public ushort remainChallengeCnt;
}
