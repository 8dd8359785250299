// Part of the stand-in for the Unity engine: Debug logging to the console and EngineHost.log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "(null)" : message.ToString());
            Console.Out.WriteLine(line);
            EngineHost.log.Add(line);
        }

        public static void Log(object message) { Write("LOG: ", message); }
        public static void LogWarning(object message) { Write("WARNING: ", message); }
        public static void LogError(object message) { Write("ERROR: ", message); }
        public static void LogException(Exception e) { Write("ERROR: ", e.GetType().FullName + ": " + e.Message); }

        // Nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public class UnityException : System.Exception { }
}
