namespace PkgCS
{
    /// <summary>Functions the server can switch off; Boot.IsFuncOpen takes one.</summary>
    public enum SHIELD_UI_MACRO
    {
        SUM_CREATE_ROLE = 1,
        SHIELD_UI_MACRO_HALL_HEARSEND = 2
    }
}
