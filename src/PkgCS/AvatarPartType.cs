namespace PkgCS
{
    /// <summary>
    /// An avatar slot, numbered like the slots of an avatar config (UICreateRoleControl casts the
    /// slot index to it). The parts a new role can choose come first; the slots strictly between
    /// AVATAR_PART_ILLUSION and AVATAR_PART_DIYBEGIN, except AVATAR_PART_RIDE, get no tab in the
    /// look editor.
    /// </summary>
    public enum AvatarPartType
    {
        AVATARPARTTYPE_HAIR = 0,
        AVATARPARTTYPE_BACKHAIR = 1,
        AVATAR_PART_EYEBROW = 2,
        AVATAR_PART_EYE = 3,
        AVATAR_PART_MOUTH = 4,
        AVATAR_PART_FACEOBJ = 5,
        AVATARPARTTYPE_FASHION = 6,
        AVATARPARTTYPE_BODY = 7,
        AVATARPARTTYPE_CLOAK = 8,
        AVATAR_PART_ILLUSION = 9,
        AVATARPARTTYPE_WING = 10,
        AVATARPARTTYPE_LOCOMOTOR = 11,
        AVATAR_PART_RIDE = 12,
        AVATAR_PART_DIYBEGIN = 13,
        AVATAR_PART_EQUIPMENT = 14,
        /// <summary>A suit: a shop item that stands for a set of parts bought together.</summary>
        AVATAR_PART_SUIT = 15,
        /// <summary>
        /// Parts the shop screens name but the slot table has none of: the helmet, the head and the
        /// shoulders (no item is of these slots).
        /// </summary>
        AVATAR_PART_HEAD = 16,
        AVATAR_PART_FACE_HEAD = 17,
        AVATAR_PART_SHOULDER = 18,
    }
}
