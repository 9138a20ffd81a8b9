using UnityEngine;

/// <summary>
/// The launch scene with its terms, update and login; the first state, and the one a cancelled
/// login goes back to.
/// </summary>
public class LaunchState : BaseState
{
    public override void OnStateEnter()
    {
        Application.LoadLevel("LaunchScene");
    }
}
