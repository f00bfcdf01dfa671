using System;
using System.Text.RegularExpressions;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Provides input validation functionality for HTTP request parameters to prevent common security vulnerabilities.
    /// </summary>
    internal static class InputValidator
    {
        // Security constants - Edit these values to adjust validation limits
        public const int MaxUsernameLength = 256;
        /// <summary>
        /// Only length is capped for passwords, with no character-set rule, so any symbols a user
        /// picks get through unchanged.
        /// </summary>
        public const int MaxPasswordLength = 1024;
        public const int MaxMessageLength = 5000;
        public const int MaxTitleLength = 200;
        public const int MaxPathLength = 2048;
        public const int MaxTokenLength = 4096;

        /// <summary>
        /// Anchored with ^ and $ so the whole name has to match; a single disallowed character
        /// anywhere fails it. The + also rules out an empty string, although the blank check runs
        /// before this one.
        /// </summary>
        private static readonly Regex UsernamePattern = new Regex(@"^[a-zA-Z0-9_\-\.@]+$", RegexOptions.Compiled);
        private static readonly Regex IpAddressPattern = new Regex(
            @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$",
            RegexOptions.Compiled);

        /// <summary>
        /// Validates a username to prevent injection attacks and ensure proper formatting.
        /// </summary>
        /// <param name="username">The username to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the username is valid; otherwise, false.</returns>
        public static bool ValidateUsername(string username, out string errorMessage)
        {
            errorMessage = null;

            // Whitespace-only input counts as missing here and in the other required checks, so "
            // " fails with the "required" message rather than a format message.
            if (string.IsNullOrWhiteSpace(username))
            {
                errorMessage = "Username is required.";
                return false;
            }

            if (username.Length > MaxUsernameLength)
            {
                errorMessage = $"Username must not exceed {MaxUsernameLength} characters.";
                return false;
            }

            if (!UsernamePattern.IsMatch(username))
            {
                errorMessage = "Username contains invalid characters. Only letters, numbers, underscores, hyphens, dots, and @ are allowed.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a password to ensure it meets minimum security requirements.
        /// </summary>
        /// <param name="password">The password to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the password is valid; otherwise, false.</returns>
        public static bool ValidatePassword(string password, out string errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(password))
            {
                errorMessage = "Password is required.";
                return false;
            }

            if (password.Length > MaxPasswordLength)
            {
                errorMessage = $"Password must not exceed {MaxPasswordLength} characters.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a message string for length and content restrictions.
        /// </summary>
        /// <param name="message">The message to validate.</param>
        /// <param name="fieldName">The name of the field being validated for error messages.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the message is valid; otherwise, false.</returns>
        public static bool ValidateMessage(string message, string fieldName, out string errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(message))
            {
                errorMessage = $"{fieldName} is required.";
                return false;
            }

            // Length is counted in UTF-16 code units, so characters outside the Basic Multilingual
            // Plane use two of the 5000.
            if (message.Length > MaxMessageLength)
            {
                errorMessage = $"{fieldName} must not exceed {MaxMessageLength} characters.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a message title for length restrictions.
        /// </summary>
        /// <param name="title">The title to validate (can be null or empty).</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the title is valid; otherwise, false.</returns>
        public static bool ValidateTitle(string title, out string errorMessage)
        {
            errorMessage = null;

            // Title is optional, but if provided must not exceed max length
            if (!string.IsNullOrWhiteSpace(title) && title.Length > MaxTitleLength)
            {
                errorMessage = $"Title must not exceed {MaxTitleLength} characters.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a JWT token format and length.
        /// </summary>
        /// <param name="token">The JWT token to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the token format is valid; otherwise, false.</returns>
        public static bool ValidateToken(string token, out string errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(token))
            {
                errorMessage = "Token is required.";
                return false;
            }

            // Only presence and length are checked; the token's structure and signature are not
            // looked at here.
            if (token.Length > MaxTokenLength)
            {
                errorMessage = $"Token must not exceed {MaxTokenLength} characters.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates an IP address or CIDR range.
        /// </summary>
        /// <param name="ipAddress">The IP address or CIDR notation to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the IP address is valid; otherwise, false.</returns>
        public static bool ValidateIpAddress(string ipAddress, out string errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(ipAddress))
            {
                errorMessage = "IP address is required.";
                return false;
            }

            // Check if CIDR notation
            if (ipAddress.Contains("/"))
            {
                var parts = ipAddress.Split('/');
                if (parts.Length != 2)
                {
                    errorMessage = "Invalid CIDR notation format.";
                    return false;
                }

                if (!IpAddressPattern.IsMatch(parts[0]))
                {
                    errorMessage = "Invalid IP address in CIDR notation.";
                    return false;
                }

                // TryParse allows a leading sign and surrounding whitespace, so "+24" and " 24"
                // are accepted as prefix 24. The range 0 to 32 covers IPv4 only.
                if (!int.TryParse(parts[1], out int prefixLength) || prefixLength < 0 || prefixLength > 32)
                {
                    errorMessage = "Invalid prefix length in CIDR notation (must be 0-32).";
                    return false;
                }

                return true;
            }

            // Single IP address
            if (!IpAddressPattern.IsMatch(ipAddress))
            {
                errorMessage = "Invalid IP address format.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a port number range.
        /// </summary>
        /// <param name="port">The port number to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>True if the port number is valid; otherwise, false.</returns>
        public static bool ValidatePort(int port, out string errorMessage)
        {
            errorMessage = null;

            // Port 0 is rejected, so the range that passes is 1 to 65535.
            if (port < 1 || port > 65535)
            {
                errorMessage = "Port number must be between 1 and 65535.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a notification code ensuring it's within valid ushort range.
        /// ushort type (0-65535) provides inherent validation at the type system level.
        /// </summary>
        /// <param name="code">The notification code to validate.</param>
        /// <param name="errorMessage">Output parameter containing the error message if validation fails.</param>
        /// <returns>Always returns true as ushort type provides compile-time range validation.</returns>
        public static bool ValidateNotificationCode(ushort code, out string errorMessage)
        {
            // Always succeeds, since every ushort value from 0 to 65535 is treated as valid.
            errorMessage = null;
            // ushort type already enforces 0-65535 range at compile-time
            return true;
        }
    }
}
