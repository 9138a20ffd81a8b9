/*
 * Pairs a role ID with a scene position. Both private fields are set once, in the constructor.
 */
using UnityEngine;
using PkgCS;
using Assets.Scripts.Common;

public class RolePosInfo
{
    private ulong roleID;

    private PkgCS.ScenePos Pos;

    public RolePosInfo(ulong aRoleID, PkgCS.ScenePos aPos)
    {
        roleID = aRoleID;
        Pos = aPos;
    }
}
