using UnityEngine;

/// <summary>
/// Follows the pointer (Input's mouse, standing for one finger) every frame: Touches holds the
/// fingers down now, and OnFingersUpdated tells of each frame in which a finger is down or lifted.
/// </summary>
public class FingerGesture : MonoBehaviour
{
    public enum FingerPhase
    {
        FingerDown,
        FingerMove,
        FingerStationary,
        FingerUp,
    }

    public delegate void FingersUpdatedEventDelegate();

    public event FingersUpdatedEventDelegate OnFingersUpdated;

    public FingerList Touches = new FingerList();

    private Finger mFinger;

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (mFinger == null)
            {
                mFinger = new Finger(Input.mousePosition);
                Touches.Add(mFinger);
            }
            else
            {
                mFinger.MoveTo(Input.mousePosition);
            }
        }
        else if (mFinger != null)
        {
            Finger lifted = mFinger;
            mFinger = null;
            Touches.Remove(lifted);
            lifted.Up();
        }
        else
        {
            return;
        }
        if (OnFingersUpdated != null)
        {
            OnFingersUpdated();
        }
    }
}
