// Stand-in for the Unity engine (not the engine itself): log, frame time and the page's JavaScript.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the last frame, set by Engine.Frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// The page's JavaScript belongs to the host; the call is printed.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Console.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        }
    }
}
