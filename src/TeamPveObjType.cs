/// <summary>The kinds of crystal on the team map: one that calls the boss, one that buffs the team.</summary>
public enum TeamPveObjType
{
    KOBJTYPE_CALL = 0,
    KOBJTYPE_BUFF = 1,
}
