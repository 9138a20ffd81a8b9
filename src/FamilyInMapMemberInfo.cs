/// <summary>
/// Describes one family member placed on the map: the character, its spawn movement info, name,
/// position code, dance flag and family id. The constructor copies its arguments, except that
/// isSocialFriend always starts false and isSelect always starts true.
/// </summary>
public class FamilyInMapMemberInfo
{
    public Character character;
    public FamilyMapMove initPos;
    //姓名
    public string roleName;
    //社团职位，对应FAMILY_POSITION
    public byte position;
    //是否社内好友
    public bool isSocialFriend;
    //是否被选中
    public bool isSelect;
    //是否跳舞
    public bool bDancing;
    //自己家族id
    public ulong familyId;

    public FamilyInMapMemberInfo(Character achararcter, string aname, byte aposition, bool bDancing, ulong familyId, FamilyMapMove inifo)
    {
        character = achararcter;
        roleName = aname;
        position = aposition;
        isSocialFriend = false;
        isSelect = true;
        this.bDancing = bDancing;
        this.familyId = familyId;
        this.initPos = inifo;
    }
}
