/// <summary>Which tab the mail window opens on: the ordinary mail, or the mail with items to take.</summary>
public enum MailShownType
{
    MST_COMMON,
    MST_GETABLE,
}
