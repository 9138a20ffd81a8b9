using UnityEngine;

/// <summary>
/// Choosing, creating and customising a role, in the choose-role scene.
/// </summary>
public class ChooseRoleState : BaseState
{
    public override void OnStateEnter()
    {
        Application.LoadLevel("ChooseRoleScene");
    }
}
