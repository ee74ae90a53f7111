// Stand-in for the Unity engine API: Debug logging and UnityException. Plain .NET code, not Unity.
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

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, which gives false in non-development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message) { Engine.WriteLog(LogType.Log, Text(message), null); }
        public static void Log(object message, Object context) { Engine.WriteLog(LogType.Log, Text(message), context); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args), context); }

        public static void LogWarning(object message) { Engine.WriteLog(LogType.Warning, Text(message), null); }
        public static void LogWarning(object message, Object context) { Engine.WriteLog(LogType.Warning, Text(message), context); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args), context); }

        public static void LogError(object message) { Engine.WriteLog(LogType.Error, Text(message), null); }
        public static void LogError(object message, Object context) { Engine.WriteLog(LogType.Error, Text(message), context); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogError(string.Format(format, args), context); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Engine.WriteLog(LogType.Exception, exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace, context);
        }

        public static void Assert(bool condition) { if (!condition) Engine.WriteLog(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Engine.WriteLog(LogType.Assert, Text(message), null); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Engine.WriteLog(LogType.Assert, Text(message), context); }

        // Drawing is editor-only: nothing to do here.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

        /// <summary>
        /// Does nothing here, while Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
