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

    /// <summary>A copy with its own Config (each slot copied), to change without changing this look.</summary>
    public AvatarInfo Clone()
    {
        AvatarInfo copy = (AvatarInfo)MemberwiseClone();
        if (Config != null)
        {
            copy.Config = new Avatar.AvatarPartInfo[Config.Length];
            for (int i = 0; i < Config.Length; i++)
            {
                if (Config[i] != null)
                {
                    copy.Config[i] = new Avatar.AvatarPartInfo();
                    copy.Config[i].partID = Config[i].partID;
                    copy.Config[i].colorIdx = Config[i].colorIdx;
                }
            }
        }
        return copy;
    }
}
