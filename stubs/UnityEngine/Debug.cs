// Stand-in for the Unity engine's Debug and Application (UnityEngine); they print to stdout. Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => LogError(e);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        /// <summary>Stub-only: the last address given to OpenURL.</summary>
        public static string lastOpenedURL;
        public static void OpenURL(string url) { lastOpenedURL = url; Console.WriteLine("[open-url] " + url); }
        public static void Quit() { }
    }
}
