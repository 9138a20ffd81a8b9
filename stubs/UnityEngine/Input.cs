// Stand-in for the Unity engine's Input: there is no device; an axis reads the value the start or
// a test gives it with SetAxis, and 0 until then; the pointer (mouse or one finger) is where
// SetMouse puts it, up until then.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static bool s_MouseDown;

        /// <summary>Whether more than one finger is taken at a time; only kept.</summary>
        public static bool multiTouchEnabled = true;

        /// <summary>The pointer's screen position in pixels.</summary>
        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>Moves an axis (-1..1) as a stick or keys would.</summary>
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }
    
        /// <summary>Whether the pointer is held down (the button number is not told apart).</summary>
        public static bool GetMouseButton(int button)
        {
            return s_MouseDown;
        }

        /// <summary>Moves the pointer and presses or releases it, as a mouse or one finger would.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            s_MouseDown = down;
        }
    }
}
