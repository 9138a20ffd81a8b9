// Stand-in for the Unity engine's Input: there is no device here, so no axis is moved and no
// pointer is held; the game's screens are driven by taps (see UIScreenReader).
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Whether more than one finger is taken at a time; only kept.</summary>
        public static bool multiTouchEnabled = true;

        /// <summary>The pointer's screen position in pixels.</summary>
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        /// <summary>Whether the pointer is held down.</summary>
        public static bool GetMouseButton(int button)
        {
            return false;
        }
    }
}
