using PkgData;

/// <summary>The overview of my guild, as the last brief info reply gave it.</summary>
public class MyFamilyBriefInfo
{
    public ulong familyId;
    public string familyName;
    public string ownerRoleName;
    public uint familyLevel;
    public int familyMoney;
    public uint familyMaintainMoney;
    public uint familyCurMemberNum;
    public uint familyMaxMemberNum;
    public uint familyTotalFightPoint;
    public string manifesto;
    public uint familyMinPopularity;
    public uint familyPopularityNum;
    public uint familyContructPower;
    /// <summary>Not 0 when the guild has its auction open.</summary>
    public byte isOpenBackPat;
    /// <summary>Seats taken and available per rank.</summary>
    public OfficerPositionNum[] positionNums = new OfficerPositionNum[0];
    public ListView<FamilyNoticeInfo> noticeList = new ListView<FamilyNoticeInfo>();
}
