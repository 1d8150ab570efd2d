/*
 * Static logging front end that filters messages by Level and forwards them to a pluggable ILog,
 * whose getter throws until it is assigned. Format arguments are applied only when some are given,
 * so a message with braces and no arguments passes through unchanged.
 */
namespace Obravel.ClientServerAPI.Utils {
    using System;

    public class Log {
        private static ILog logger;

        public static LogLevel Level { get; set; }

        /// <summary>
        /// True only when every bit of logLevel is also set in Level.
        /// </summary>
        public static bool ShouldLog(LogLevel logLevel)
        {
            return (Level & logLevel) == logLevel;
        }

        public static ILog Logger
        {
            get
            {
                if (logger != null) return logger;
                throw new Exception("Log: Logger not set");
            }
            set { logger = value; }
        }

        public static void d(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Debug)) return;
            Logger.LogDebug(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void i(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Info)) return;
            Logger.Log(list.Length > 0 ? string.Format(format, list) : format);
        }

        /// <summary>
        /// The level check runs before ToString, so disabled levels never format the object.
        /// </summary>
        public static void i(object list)
        {
            if (!ShouldLog(LogLevel.Info)) return;
            Logger.Log(list.ToString());
        }

        public static void w(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Warn)) return;
            Logger.LogWarning(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void e(string format, params object[] list)
        {
            if (!ShouldLog(LogLevel.Error)) return;
            Logger.LogError(list.Length > 0 ? string.Format(format, list) : format);
        }

        public static void e(object list)
        {
            if (!ShouldLog(LogLevel.Error)) return;
            Logger.LogError(list.ToString());
        }
    }
}
