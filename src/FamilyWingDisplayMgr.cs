/// <summary>
/// Shows a role's guild wing in its cloak slot; orgCloakPartId keeps the cloak the wing replaced.
/// </summary>
public class FamilyWingDisplayMgr
{
    /// <summary>The cloak part of the shown leader before its guild wing was put in its place.</summary>
    public static int orgCloakPartId;
}
