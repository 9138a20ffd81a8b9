// Stand-in for the EasyTouch library's on-screen joystick: a component with a name that tells
// every listener of its static events where it is pushed (Move) and when it is let go (Release).
// Nothing is drawn or touched; the start and the tests push it through Move and Release.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);

    /// <summary>Raised each time the stick is pushed.</summary>
    public static event JoystickMoveHandler On_JoystickMove;
    /// <summary>Raised when the stick is let go.</summary>
    public static event JoystickMoveHandler On_JoystickMoveEnd;

    /// <summary>The name listeners tell joysticks apart by (empty: the object's name).</summary>
    public string JoystickName = string.Empty;

    /// <summary>Where the stick is now, each axis from -1 to 1.</summary>
    public Vector2 JoystickAxis { get; private set; }

    /// <summary>Pushes the stick to axis (each axis clamped to -1..1).</summary>
    public void Move(Vector2 axis)
    {
        JoystickAxis = new Vector2(Mathf.Clamp(axis.x, -1f, 1f), Mathf.Clamp(axis.y, -1f, 1f));
        if (On_JoystickMove != null)
        {
            On_JoystickMove(MakeEvent());
        }
    }

    /// <summary>Lets the stick go back to the middle.</summary>
    public void Release()
    {
        JoystickAxis = Vector2.zero;
        if (On_JoystickMoveEnd != null)
        {
            On_JoystickMoveEnd(MakeEvent());
        }
    }

    private MovingJoystick MakeEvent()
    {
        MovingJoystick move = new MovingJoystick();
        move.joystickName = string.IsNullOrEmpty(JoystickName) ? gameObject.name : JoystickName;
        move.joystickAxis = JoystickAxis;
        move.joystick = this;
        return move;
    }
}
