using PkgCS;

/// <summary>
/// Slots of a look's Config that hold worn items: the guild wings are worn in the cloak slot.
/// </summary>
public enum eEquipmentIndex
{
    Wings = AvatarPartType.AVATARPARTTYPE_CLOAK,
}
