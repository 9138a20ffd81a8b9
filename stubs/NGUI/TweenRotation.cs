// Stand-in for NGUI's TweenRotation: turns the object from the `from` angles to the `to` angles
// (Euler angles, in degrees).
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}
