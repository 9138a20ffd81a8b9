using UnityEngine;

/// <summary>
/// Moves the camera it sits on from a start pose to an end pose over duration seconds, once
/// ChangeCamera is called.
/// </summary>
public class CameraTweenHelper : MonoBehaviour
{
    public Vector3 StartPosition;
    public Quaternion StartRotation = Quaternion.identity;
    public Vector3 EndPosition;
    public Quaternion EndRotation = Quaternion.identity;
    public float duration = 1f;

    private float mTime = -1f;

    /// <summary>Puts the camera at the start pose and starts the move to the end pose.</summary>
    public void ChangeCamera()
    {
        transform.position = StartPosition;
        transform.rotation = StartRotation;
        mTime = 0f;
    }

    private void Update()
    {
        if (mTime < 0f)
        {
            return;
        }
        mTime += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(mTime / duration) : 1f;
        transform.position = Vector3.Lerp(StartPosition, EndPosition, t);
        transform.rotation = Quaternion.Slerp(StartRotation, EndRotation, t);
        if (t >= 1f)
        {
            mTime = -1f;
        }
    }
}
