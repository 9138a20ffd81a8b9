// Stand-in for NGUI's TweenTransform: moves, turns and scales the object from where the `from`
// transform is to where the `to` transform is (from the object's own place when `from` is not
// given).
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    private bool mHaveStart;
    private Vector3 mStartPosition;
    private Quaternion mStartRotation;
    private Vector3 mStartScale;

    protected override void OnUpdate(float factor)
    {
        if (to == null)
        {
            return;
        }
        if (from != null)
        {
            mStartPosition = from.position;
            mStartRotation = from.rotation;
            mStartScale = from.localScale;
        }
        else if (!mHaveStart)
        {
            mHaveStart = true;
            mStartPosition = transform.position;
            mStartRotation = transform.rotation;
            mStartScale = transform.localScale;
        }
        transform.position = mStartPosition * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Slerp(mStartRotation, to.rotation, factor);
        transform.localScale = mStartScale * (1f - factor) + to.localScale * factor;
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mHaveStart = false;
        comp.FinishIfInstant();
        return comp;
    }
}
