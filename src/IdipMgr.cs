using Assets.Scripts.Common;
using PkgCS;

/// <summary>The operators' orders for the role (bans, notices) the server gives at login.</summary>
public class IdipMgr : MonoSingleton<IdipMgr>
{
    /// <summary>The orders of the last login (null before).</summary>
    public CSAqIdipData loginIdipData;

    public void OnLoginFinish(CSAqIdipData data)
    {
        loginIdipData = data;
    }
}
