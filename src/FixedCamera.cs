using UnityEngine;

/// <summary>
/// The battle camera: it looks at center from distance away, turned by fingerAngle (Euler angles,
/// moved by the player's fingers). viewAngles are its preset views; ResetCameraRotation turns it
/// back to the chosen one. Shake moves it randomly around that place for a while.
/// </summary>
public class FixedCamera : MonoBehaviour
{
    public Vector3 center;
    public float distance = 10f;
    public Vector3 fingerAngle;

    /// <summary>The preset views (angles), chosen with SwitchView.</summary>
    public Vector3[] viewAngles = new Vector3[0];

    private Vector3 mDefaultAngle;
    private Vector3 mShakeStrength;
    private float mShakeTime;

    private void Awake()
    {
        mDefaultAngle = fingerAngle;
    }

    /// <summary>Places the camera from center, distance and fingerAngle.</summary>
    public void CalculateTransform()
    {
        Quaternion rotation = Quaternion.Euler(fingerAngle);
        transform.rotation = rotation;
        transform.position = center - rotation * Vector3.forward * distance;
    }

    /// <summary>Turns the camera back to the chosen view.</summary>
    public void ResetCameraRotation()
    {
        fingerAngle = mDefaultAngle;
        CalculateTransform();
    }

    /// <summary>Chooses the preset view of that index (an index out of range is ignored).</summary>
    public void SwitchView(int index)
    {
        if (index < 0 || index >= viewAngles.Length)
        {
            return;
        }
        mDefaultAngle = viewAngles[index];
        fingerAngle = mDefaultAngle;
        CalculateTransform();
    }

    /// <summary>Shakes the camera up to strength (per axis) for time seconds.</summary>
    public void Shake(Vector3 strength, float time)
    {
        mShakeStrength = strength;
        mShakeTime = time;
    }

    private void LateUpdate()
    {
        if (mShakeTime <= 0f)
        {
            return;
        }
        mShakeTime -= Time.deltaTime;
        CalculateTransform();
        if (mShakeTime > 0f)
        {
            transform.position += new Vector3(Random.Range(-mShakeStrength.x, mShakeStrength.x), Random.Range(-mShakeStrength.y, mShakeStrength.y), Random.Range(-mShakeStrength.z, mShakeStrength.z));
        }
    }
}
