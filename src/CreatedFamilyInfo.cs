/// <summary>A founded guild in the guild list, as the server lists it, with the player's apply state.</summary>
public class CreatedFamilyInfo
{
    public ulong familyId;
    public string familyName;
    public uint familyLevel;
    public uint fightPoint;
    public string ownerRoleName;
    public uint familyCurMemberNum;
    public uint familyMaxMemberNum;
    /// <summary>A PkgCS.FAMILY_CAN_APPLY_STATE value.</summary>
    public int applyState;
    /// <summary>When the application or rejection runs out (seconds since 1970).</summary>
    public ulong outTimeSec;
}
