// Stand-in for Unity's Debug and its logger (log lines go to standard output, warnings and errors to standard error).
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private class DebugLogger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        private static readonly DebugLogger s_Logger = new DebugLogger();
        private static readonly object s_Lock = new object();

        /// <summary>With logEnabled off nothing is logged, as in Unity.</summary>
        public static ILogger logger { get { return s_Logger; } }

        public static void Log(object message) { Write(null, message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        private static void Write(string prefix, object message)
        {
            if (!s_Logger.logEnabled)
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                if (prefix == null)
                {
                    Console.Out.WriteLine(text);
                }
                else
                {
                    Console.Error.WriteLine(prefix + text);
                }
            }
        }
    }
}
