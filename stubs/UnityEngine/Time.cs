// Stand-in for the Unity engine's Time: a clock that only the frame loop (Engine.Step) advances.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This value moves only when Advance is called, by the step it is given, not with the wall
        /// clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.333333343f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            // Unlike Unity, deltaTime is not capped at maximumDeltaTime here.
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
