// Stand-in for UnityEngine.Debug and UnityEngine.ILogger (Unity engine, absent here): writes to the console while
// Debug.unityLogger.logEnabled is true.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private class Logger : ILogger
        {
            public bool logEnabled { get; set; }
        }

        private static readonly Logger logger = new Logger { logEnabled = true };

        public static ILogger unityLogger { get { return logger; } }

        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        internal static void ResetLogger()
        {
            logger.logEnabled = true;
        }

        /// <summary>
        /// Writes a plain text prefix and message to the standard console, without Unity's log
        /// types, stack traces or log handler.
        /// </summary>
        private static void Write(string prefix, object message)
        {
            if (logger.logEnabled)
            {
                Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
            }
        }
    }
}
