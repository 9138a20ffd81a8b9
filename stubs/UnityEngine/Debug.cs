// Stand-in for the Unity engine's Debug: log lines go to standard error, so that the start's
// screen on standard output stays readable.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>When false, Log and LogWarning are dropped; errors are always written.</summary>
        public static bool logEnabled = true;

        public static void Log(object message)
        {
            if (logEnabled)
            {
                Console.Error.WriteLine(message);
            }
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            if (logEnabled)
            {
                Console.Error.WriteLine("Warning: " + message);
            }
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        /// <summary>
        /// Empty here; in Unity this pauses the Editor.
        /// </summary>
        public static void Break()
        {
        }

        /// <summary>
        /// Fixed at true; Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }
    }
}
