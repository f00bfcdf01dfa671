using System;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Provides functionality to sanitize error messages based on the environment.
    /// </summary>
    internal static class ErrorSanitizer
    {
        /// <summary>
        /// Cached after the first call and never re-read, so changing the environment variable
        /// later has no effect until SetProductionEnvironment overrides it.
        /// </summary>
        private static bool? _isProductionEnvironment;

        /// <summary>
        /// Determines whether the application is running in a production environment.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the environment is Production; otherwise, <c>false</c> for Development.
        /// </returns>
        /// <remarks>
        /// Environment is determined by the TRIOS_REST_API_ENVIRONMENT environment variable.
        /// If not set, defaults to Production for safety (fail-safe security approach).
        /// In Production, all error messages are replaced with generic messages.
        /// </remarks>
        public static bool IsProductionEnvironment()
        {
            // Not synchronized; two threads racing here both compute the same result, so the extra
            // write does no harm.
            if (_isProductionEnvironment.HasValue)
                return _isProductionEnvironment.Value;

            // Check environment variable first
            string environmentName = System.Environment.GetEnvironmentVariable("TRIOS_REST_API_ENVIRONMENT");
            // Production when the variable says so in any letter case, or when it is unset or
            // empty and no debugger is attached. Any other value, such as "Staging", counts as
            // development.
            _isProductionEnvironment = string.Equals(environmentName, "Production", StringComparison.OrdinalIgnoreCase) 
                                        || (string.IsNullOrEmpty(environmentName) && !System.Diagnostics.Debugger.IsAttached);

            return _isProductionEnvironment.Value;
        }

        /// <summary>
        /// Sanitizes an error message based on the current environment.
        /// </summary>
        /// <param name="errorMessage">The original error message.</param>
        /// <param name="genericMessage">The generic message to use in Production environments.</param>
        /// <returns>
        /// The original error message in Development environments,
        /// or the generic message in Production environments to prevent information disclosure.
        /// </returns>
        /// <remarks>
        /// In Development: Returns detailed error messages for debugging.
        /// In Production: Returns generic messages to prevent exposure of:
        /// - Stack traces and internal implementation details
        /// - File paths and directory structures
        /// - Database schemas and SQL errors
        /// - Configuration details and credentials
        /// - Third-party library internals
        /// Detailed errors should be logged server-side for troubleshooting.
        /// </remarks>
        public static string SanitizeErrorMessage(string errorMessage, string genericMessage = "An error occurred processing your request.")
        {
            // A blank message gives the generic text in every environment, so callers never get an
            // empty string back.
            if (string.IsNullOrWhiteSpace(errorMessage))
                return genericMessage;

            // In production, always return generic message
            if (IsProductionEnvironment())
                return genericMessage;

            // In development, return original message but ensure reasonable length
            if (errorMessage.Length > 500)
                return errorMessage.Substring(0, 500) + "... (truncated)";

            // Development output is at most 500 characters plus the suffix, e.g. a 1,200-character
            // message becomes its first 500 characters followed by "... (truncated)".
            return errorMessage;
        }

        /// <summary>
        /// Sanitizes an exception's message for safe exposure to clients.
        /// </summary>
        /// <param name="ex">The exception to sanitize.</param>
        /// <param name="genericMessage">The generic message to use in Production environments.</param>
        /// <returns>A sanitized error message safe for client exposure.</returns>
        public static string SanitizeException(Exception ex, string genericMessage = "An error occurred processing your request.")
        {
            if (ex == null)
                return genericMessage;

            // A null or blank exception message falls back to the generic text, the same as a null
            // exception.
            return SanitizeErrorMessage(ex.Message, genericMessage);
        }

        /// <summary>
        /// Sets the environment mode explicitly (primarily for testing purposes).
        /// </summary>
        /// <param name="isProduction">Whether to use production mode (true) or development mode (false).</param>
        /// <remarks>
        /// This method overrides the automatic environment detection.
        /// Use in unit tests to ensure consistent behavior regardless of environment variables or debugger attachment.
        /// </remarks>
        internal static void SetProductionEnvironment(bool isProduction)
        {
            // Replaces the cached detection result, so it wins over the environment variable and
            // the debugger check until the process restarts.
            _isProductionEnvironment = isProduction;
        }
    }
}
