using UnityEngine;

/// <summary>
/// Turns a finger movement (pixels) into a camera offset along track: the offset is
/// track * delta * speed, and movements smaller than deadZone give none.
/// </summary>
public class TrackSampler : MonoBehaviour
{
    public Vector3 track = Vector3.forward;
    public float speed = 0.01f;
    public float deadZone = 0.5f;

    /// <summary>False (and value untouched) for a movement within the dead zone.</summary>
    public bool GetSampleValue(float delta, ref Vector3 value)
    {
        if (Mathf.Abs(delta) < deadZone)
        {
            return false;
        }
        value = track * (delta * speed);
        return true;
    }
}
