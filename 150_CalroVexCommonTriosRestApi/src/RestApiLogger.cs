using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Simple logger for REST API operations using TAUtils NotificationApp.
    /// </summary>
    internal static class RestApiLogger
    {
        /// <summary>
        /// Log level filter. Only messages at this level or above will be logged.
        /// Debug: all messages (Debug, Info, Warning, Error)
        /// Info: Info, Warning, Error
        /// Warning: Warning, Error
        /// Error: Error only
        /// </summary>
        public static LogLevel MinimumLogLevel { get; set; } = LogLevel.Info;

        /// <summary>
        /// Base notification code for REST API logs (18000-18999).
        /// Allocated for REST API operations to avoid conflicts with other group log codes.
        /// </summary>
        private const ushort RestApiNotificationBase = 18000;

        /// <summary>
        /// Notification code for debug-level REST API logs.
        /// </summary>
        private const ushort RestApiNotificationDebug = 18000;

        /// <summary>
        /// Notification code for info-level REST API logs.
        /// </summary>
        private const ushort RestApiNotificationInfo = 18001;

        /// <summary>
        /// Notification code for warning-level REST API logs.
        /// </summary>
        private const ushort RestApiNotificationWarning = 18002;

        /// <summary>
        /// Notification code for error-level REST API logs.
        /// </summary>
        private const ushort RestApiNotificationError = 18003;

        /// <summary>
        /// Log level enumeration.
        /// </summary>
        public enum LogLevel
        {
            Debug = 0,
            Info = 1,
            Warning = 2,
            Error = 3
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Optional exception to include.</param>
        public static void LogDebug(string message, Exception exception = null)
        {
            Log(LogLevel.Debug, message, exception);
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Optional exception to include.</param>
        public static void LogInfo(string message, Exception exception = null)
        {
            Log(LogLevel.Info, message, exception);
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Optional exception to include.</param>
        public static void LogWarning(string message, Exception exception = null)
        {
            Log(LogLevel.Warning, message, exception);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Optional exception to include.</param>
        public static void LogError(string message, Exception exception = null)
        {
            Log(LogLevel.Error, message, exception);
        }

        /// <summary>
        /// Internal logging method that only filters by verbosity level.
        /// </summary>
        private static void Log(LogLevel level, string message, Exception exception)
        {
            // Check if this log level should be logged (verbosity filter only)
            if (level < MinimumLogLevel)
                return;

            string logMessage = $"[REST API] [{level}] {message}";
            NotificationLevel notificationLevel = MapToNotificationLevel(level);
            ushort notificationCode = GetNotificationCode(level);

            try
            {
                // Use TAUtils Notify function to log to notification system
                // NotifyNoDialog is used to avoid dialogs for each log
                // Important: Include full exception details (StackTrace) so logs don't just say "NullReferenceException"
                MainAppNotify.NotifyNoDialog(
                    notificationLevel,
                    notificationCode,
                    logMessage,
                    exception,
                    false
                );
            }
            catch
            {
                // Silently fail if logging fails to avoid breaking the application
                // Don't throw exceptions from logger
            }
        }

        /// <summary>
        /// Maps our LogLevel enum to NotificationLevel enum.
        /// </summary>
        private static NotificationLevel MapToNotificationLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return NotificationLevel.Debug;
                case LogLevel.Info:
                    return NotificationLevel.Information;
                case LogLevel.Warning:
                    return NotificationLevel.Warning;
                case LogLevel.Error:
                    return NotificationLevel.Error;
                default:
                    return NotificationLevel.Information;
            }
        }

        /// <summary>
        /// Gets the notification code for a given log level.
        /// </summary>
        private static ushort GetNotificationCode(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return RestApiNotificationDebug;
                case LogLevel.Info:
                    return RestApiNotificationInfo;
                case LogLevel.Warning:
                    return RestApiNotificationWarning;
                case LogLevel.Error:
                    return RestApiNotificationError;
                default:
                    return RestApiNotificationInfo;
            }
        }

        /// <summary>
        /// Logs an info message with formatted arguments.
        /// </summary>
        public static void LogInfoFormat(string format, params object[] args)
        {
            LogInfo(string.Format(format, args));
        }

        /// <summary>
        /// Logs a warning message with formatted arguments.
        /// </summary>
        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        /// <summary>
        /// Logs a debug message with formatted arguments.
        /// </summary>
        public static void LogDebugFormat(string format, params object[] args)
        {
            LogDebug(string.Format(format, args));
        }

        /// <summary>
        /// Logs an error message with formatted arguments.
        /// </summary>
        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }
}
