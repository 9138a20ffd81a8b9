using PkgCS;

/// <summary>The avatar slots of a character: ECOUNT is how many there are.</summary>
public enum CharAvatarPos
{
    ECOUNT = AvatarPartType.AVATAR_PART_EQUIPMENT + 1,
}
