/// <summary>The media tag a share carries to the platform: what kind of message it is.</summary>
public enum ShareTag
{
    Invite,
    LONG_IMG_GET_AWARDS,
    GET_AWARD
}
