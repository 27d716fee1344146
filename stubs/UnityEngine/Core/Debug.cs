// Stand-in for Unity's Debug: messages go to standard error with their level; drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        private static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + message);
        }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
