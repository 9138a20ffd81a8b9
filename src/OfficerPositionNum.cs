/// <summary>How many seats of a guild rank (a FAMILY_MEMBER_POSITION value) are taken, of how many.</summary>
public class OfficerPositionNum
{
    public byte position;
    public byte curNum;
    public byte maxNum;
}
