using UnityEngine;

/// <summary>
/// A way point of the dungeon where a cut scene (an AGE action played on this object) may run.
/// IsPlayingCutScence is set while one plays: the action tells this object when it begins and
/// when it ends.
/// </summary>
public class DunWPBehavior : MonoBehaviour
{
    public static bool IsPlayingCutScence;

    private void onPlayActionBegin()
    {
        IsPlayingCutScence = true;
    }

    private void onPlayActionEnd()
    {
        IsPlayingCutScence = false;
    }

    private void OnDestroy()
    {
        IsPlayingCutScence = false;
    }
}
