/// <summary>
/// The look of a role: its body, sex, weapons and the part and colour in each avatar slot
/// (Config, indexed by PkgCS.AvatarPartType).
/// </summary>
public class AvatarInfo
{
    public uint RoleID;
    public uint Sex;
    public uint BodyID;
    public uint LeftWeaponID;
    public uint RightWeaponID;
    public Avatar.AvatarPartInfo[] Config;
}
