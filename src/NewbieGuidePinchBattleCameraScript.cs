/*
 * Reads the main camera's FixedCamera component into a field, then runs the base initialization.
 */
using UnityEngine;

/// <summary>
/// 启用屏幕选择
/// </summary>
public class NewbieGuidePinchBattleCameraScript : NewbieGuideBaseScript
{
    FixedCamera mFixedCamera;

    protected override void Initialize()
    {
        mFixedCamera = Camera.main.GetComponent<FixedCamera>();

        base.Initialize();
    }
}
