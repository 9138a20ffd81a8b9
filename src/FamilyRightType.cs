/// <summary>
/// What a guild member may do; the server sends the player's rights as a mask with bit
/// (1 &lt;&lt; value) set for each right held (FamilyManager.CheckFamilyRight).
/// </summary>
public enum FamilyRightType
{
    FAMILY_RIGHT_EDIT_MANIFESTO = 0,
    FAMILY_RIGHT_NOTICE = 1,
    FAMILY_RIGHT_THREE = 2,
    APPROVE_ORREJECT = 3,
    FAMILY_MANAGER_AUTO_JOIN = 4,
    FAMILY_RIGHT_BOSS_TRANSFORM = 5,
    FAMILY_RIGHT_FORBIDDEN_TALK = 6,
    FAMILY_RIGHT_REMOVE_MEMBER = 7,
    FAMILY_RIGHT_SET_POSITION = 8,
    FAMILY_RIGHT_SEND_RED_PACKET = 9,
    GIFT_ISSUE = 10,
    PRESENT_GIFT = 11,
    EMFamilyAction_WantBeLeader = 12,
    EMFamilyAction_RejectLeaderVolunteer = 13,
    EMFamilyAction_Disband = 14,
}
