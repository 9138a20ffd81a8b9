/// <summary>Guild ranks as member infos hold them (same values as PkgCS.FAMILY_MEMBER_POSITION).</summary>
public enum FamilyPosition
{
    FATHER = 1,
    VICE_FATHER = 2,
}
