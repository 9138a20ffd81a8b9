/// <summary>
/// How a notice box ranks among open ones: a box stays above boxes of lower priority. Callers
/// may also give a plain number (a cast) between these.
/// </summary>
public enum CommonBoxPriority
{
    PRIORITY_NORMAL = 0,
    PRIORITY_NEWBIE_GUIDE = 10,
}
