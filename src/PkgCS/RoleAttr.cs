namespace PkgCS
{
    /// <summary>Attribute ids of a role in an attribute pile.</summary>
    public enum RoleAttr
    {
        RA_MEMBERID = 1,
        RA_LEVEL = 2,
        RA_PROFESSION = 3
    }
}
