using UnityEngine;

/// <summary>
/// The camera of the guild and team maps: once InitCamera has run it follows center (the local
/// player's model), keeping the offset and angles it is given.
/// </summary>
public class FixedFamilyMapCamera : MonoBehaviour
{
    /// <summary>What the camera follows; nothing is followed while it is null.</summary>
    public Transform center;

    /// <summary>Where the camera stays from center, in world units.</summary>
    public Vector3 offset = new Vector3(0f, 10f, -10f);

    /// <summary>The camera's Euler angles.</summary>
    public Vector3 angle = new Vector3(45f, 0f, 0f);

    private bool mInitialized;

    /// <summary>Turns the camera to its angles and starts following.</summary>
    public void InitCamera()
    {
        transform.localEulerAngles = angle;
        mInitialized = true;
    }

    private void LateUpdate()
    {
        if (!mInitialized || center == null)
        {
            return;
        }
        transform.position = center.position + offset;
    }
}
