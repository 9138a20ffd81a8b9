using UnityEngine;

/// <summary>One finger (or the mouse) on the screen, from the moment it goes down until it is lifted.</summary>
public class Finger
{
    public delegate void FingerEventDelegate(Finger finger);

    /// <summary>The finger was lifted.</summary>
    public event FingerEventDelegate OnUp;

    public FingerGesture.FingerPhase Phase;

    /// <summary>Where it is now, in screen pixels.</summary>
    public Vector2 Position;

    /// <summary>How far it moved since the last frame.</summary>
    public Vector2 DeltaPosition;

    /// <summary>Where it went down.</summary>
    public Vector2 StartPosition;

    /// <summary>How far it is from where it went down.</summary>
    public float DistanceFromStart
    {
        get { return (Position - StartPosition).magnitude; }
    }

    public Finger(Vector2 position)
    {
        Phase = FingerGesture.FingerPhase.FingerDown;
        Position = position;
        StartPosition = position;
    }

    /// <summary>Follows the finger to position: it moved, or stayed.</summary>
    public void MoveTo(Vector2 position)
    {
        DeltaPosition = position - Position;
        Position = position;
        Phase = DeltaPosition.magnitude > 0f ? FingerGesture.FingerPhase.FingerMove : FingerGesture.FingerPhase.FingerStationary;
    }

    /// <summary>The finger is lifted: raises OnUp.</summary>
    public void Up()
    {
        Phase = FingerGesture.FingerPhase.FingerUp;
        DeltaPosition = Vector2.zero;
        if (OnUp != null)
        {
            OnUp(this);
        }
    }
}
