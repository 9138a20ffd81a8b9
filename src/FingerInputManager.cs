using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The finger input shared by the scenes: Initialize makes the FingerGesture that follows the
/// fingers (kept across scenes), and OnPinchMove tells of two fingers pinching.
/// </summary>
public class FingerInputManager : Singleton<FingerInputManager>
{
    /// <summary>Two fingers at fingerPos1 and fingerPos2 moved delta pixels closer (negative: apart).</summary>
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    public static event PinchMoveEventHandler OnPinchMove;

    public FingerGesture Gesture { get; private set; }

    private float mLastPinchDistance = -1f;

    public void Initialize()
    {
        if (Gesture == null)
        {
            GameObject go = new GameObject("FingerGesture");
            Object.DontDestroyOnLoad(go);
            Gesture = go.AddComponent<FingerGesture>();
            Gesture.OnFingersUpdated += CheckPinch;
        }
    }

    /// <summary>With exactly two fingers down, raises OnPinchMove for each change of their distance.</summary>
    private void CheckPinch()
    {
        FingerList touches = Gesture.Touches;
        if (touches.Count != 2)
        {
            mLastPinchDistance = -1f;
            return;
        }
        float distance = (touches[0].Position - touches[1].Position).magnitude;
        if (mLastPinchDistance >= 0f && distance != mLastPinchDistance && OnPinchMove != null)
        {
            OnPinchMove(touches[0].Position, touches[1].Position, mLastPinchDistance - distance);
        }
        mLastPinchDistance = distance;
    }
}
