using UnityEngine;

/// <summary>
/// The hall (town) of the logged-in role, in the hall scene.
/// </summary>
public class HallState : BaseState
{
    /// <summary>
    /// Set when leaving the hall for a map that comes back to it (the family map), so the hall's
    /// UI atlases are kept loaded.
    /// </summary>
    public bool forbidUnloadAtlas;

    public override void OnStateEnter()
    {
        Application.LoadLevel("HallScene");
    }

    public override void OnStateLeave()
    {
        if (!forbidUnloadAtlas)
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
