// Stand-in for Unity's Debug and its logger (log lines go to standard output / standard error).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public static class Debug
    {
        private class DebugLogger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public LogType filterLogType { get; set; } = LogType.Log;
        }

        private static readonly DebugLogger s_Logger = new DebugLogger();
        private static readonly object s_Lock = new object();

        public static ILogger logger { get { return s_Logger; } }
        public static ILogger unityLogger { get { return s_Logger; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        /// <summary>Severity order as Unity filters it: Exception/Error/Assert above Warning above Log.</summary>
        private static int Rank(LogType type)
        {
            switch (type)
            {
                case LogType.Log: return 0;
                case LogType.Warning: return 1;
                default: return 2;
            }
        }

        private static void Write(LogType type, object message)
        {
            if (!s_Logger.logEnabled || Rank(type) < Rank(s_Logger.filterLogType))
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                if (type == LogType.Log)
                {
                    Console.Out.WriteLine(text);
                }
                else
                {
                    Console.Error.WriteLine(type + ": " + text);
                }
            }
        }
    }
}
