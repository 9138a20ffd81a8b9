using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The game's update flow.
/// </summary>
public class UpdateStrtegy : MonoSingleton<UpdateStrtegy>
{
    /// <summary>
    /// Ends the update flow as done, so that the game may be entered.
    /// </summary>
    public void onFinishUpdate()
    {
        MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
