// Stand-in for the EasyTouch library's joystick event: which joystick moved and where it is.
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    /// <summary>Where the stick is, each axis from -1 to 1.</summary>
    public Vector2 joystickAxis;
    public EasyJoystick joystick;
}
