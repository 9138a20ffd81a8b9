// Stand-in for the Unity engine's Input: there is no device here, so no axis is moved; the pointer
// (one finger) is put down and lifted by the screen reader when it touches a scene object (see
// UIScreenReader), and the game's screens are otherwise driven by taps.
namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 s_PointerPosition;
        private static bool s_PointerDown;

        /// <summary>Whether more than one finger is taken at a time; only kept.</summary>
        public static bool multiTouchEnabled = true;

        /// <summary>The pointer's screen position in pixels.</summary>
        public static Vector3 mousePosition
        {
            get { return s_PointerPosition; }
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        /// <summary>Whether the pointer is held down (button 0; there are no other buttons).</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_PointerDown;
        }

        /// <summary>Puts the pointer at a screen position, held down or lifted.</summary>
        public static void SetPointer(Vector3 position, bool down)
        {
            s_PointerPosition = position;
            s_PointerDown = down;
        }
    }
}
