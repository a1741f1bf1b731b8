using UnityEngine;

namespace PG
{
    /// <summary>
    /// 日志输出: passes to the engine's Debug while logEnabled is set (InitGame turns it off for
    /// release builds).
    /// </summary>
    public static class PGDebug
    {
        public static bool logEnabled = true;

        public static void Log(object message)
        {
            if (logEnabled) Debug.Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            if (logEnabled) Debug.LogFormat(format, args);
        }

        public static void LogWarning(object message)
        {
            if (logEnabled) Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            if (logEnabled) Debug.LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            if (logEnabled) Debug.LogErrorFormat(format, args);
        }
    }
}
