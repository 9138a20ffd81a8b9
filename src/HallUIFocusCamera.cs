using UnityEngine;

/// <summary>
/// On the hall's main camera: the set-up views (configs) and moving the camera to one of them.
/// </summary>
public class HallUIFocusCamera : MonoBehaviour
{
    public HallUIFocusCameraConfig[] configs = new HallUIFocusCameraConfig[0];

    private Vector3 mLastPosition;
    private Quaternion mLastRotation;

    /// <summary>The view of that type (null when none is set up).</summary>
    public HallUIFocusCameraConfig GetConfig(HallUIFocusCameraConfig.Type type)
    {
        for (int i = 0; i < configs.Length; i++)
        {
            if (configs[i] != null && configs[i].type == type)
            {
                return configs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Moves the camera to the view of that type; resetLastPos first remembers where it is, for
    /// CancelFocus.
    /// </summary>
    public void SetFocus(HallUIFocusCameraConfig.Type type, bool resetLastPos)
    {
        if (resetLastPos)
        {
            mLastPosition = transform.position;
            mLastRotation = transform.rotation;
        }
        HallUIFocusCameraConfig config = GetConfig(type);
        if (config != null && config.destination != null)
        {
            transform.position = config.destination.position;
            transform.rotation = config.destination.rotation;
        }
    }

    /// <summary>Takes the camera back to where it was before the last focus.</summary>
    public void CancelFocus()
    {
        transform.position = mLastPosition;
        transform.rotation = mLastRotation;
    }
}
