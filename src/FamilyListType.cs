/// <summary>The guild list's tabs: founded guilds, and guilds still collecting founders' signatures.</summary>
public enum FamilyListType
{
    LIST_TYPE_CREATED = 0,
    LIST_TYPE_CREATING = 1,
}
