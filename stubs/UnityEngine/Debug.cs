// Stand-in for the Unity engine's Debug and Application (UnityEngine); they print to stdout. Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        /// <summary>Stub-only: the last address given to OpenURL.</summary>
        public static string lastOpenedURL;
        public static void OpenURL(string url) { lastOpenedURL = url; Console.WriteLine("[open-url] " + url); }
    }
}
