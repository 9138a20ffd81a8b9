using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The guild boss shown on the guild map. The boss hangs under the map, so it is destroyed before
/// the map is unloaded (ClearBossTransform). No first-commit file puts a boss on the map, so until
/// one does there is no boss to clear.
/// </summary>
public class FamilyBossManager : MonoSingleton<FamilyBossManager>
{
    private Transform mBossTransform;

    /// <summary>Destroys the boss on the current map, if there is one, and forgets it.</summary>
    public void ClearBossTransform()
    {
        if (mBossTransform != null)
        {
            Object.Destroy(mBossTransform.gameObject);
            mBossTransform = null;
        }
    }
}
