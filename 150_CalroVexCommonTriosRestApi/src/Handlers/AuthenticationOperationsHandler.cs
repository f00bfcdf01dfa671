/*
 * Handles login, token verification and token refresh on top of JwtAuthenticationService, checking
 * credentials against the API user list in RestApiSettings. Each operation rejects a blank body,
 * deserializes a small request model, checks its fields with InputValidator, and returns a
 * serialized success or error response. Malformed input yields 400 and failed authentication
 * yields 401. The settings are supplied to the constructor or loaded there once from application
 * preferences, then read by Login and RefreshToken. When no settings or no users are available,
 * neither login nor refresh can succeed. The request and response models at the end define the
 * JSON shapes exchanged.
 */
using System;
using System.Linq;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Common.TriosRestApi.Services;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handler for authentication operations (login, token validation, token refresh).
    /// </summary>
    internal class AuthenticationOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// The service is required; the constructor throws ArgumentNullException when it is null.
        /// </summary>
        private readonly JwtAuthenticationService _jwtService;
        /// <summary>
        /// This is null when no settings were passed and none could be loaded. Login and
        /// RefreshToken then treat every request as coming from an unknown user.
        /// </summary>
        private readonly RestApiSettings _settings;

        /// <summary>
        /// Passing settings skips loading from preferences entirely, whatever the preferences
        /// contain.
        /// </summary>
        public AuthenticationOperationsHandler(JwtAuthenticationService jwtService, RestApiSettings settings = null)
        {
            _jwtService = jwtService ?? throw new ArgumentNullException(nameof(jwtService));
            if (settings != null)
            {
                _settings = settings;
            }
            else
            {
                // Load settings from application preferences if not provided
                try
                {
                    // If App or its Prefs is null, no exception is raised and _settings stays
                    // null.
                    var prefs = Utils.MainApp.App?.Prefs;
                    if (prefs != null)
                    {
                        _settings = new RestApiSettings();
                        // If Load throws, the catch block discards the partly loaded object, so
                        // _settings never holds a half-filled instance.
                        _settings.Load(prefs);
                    }
                }
                catch
                {
                    // If we can't load settings, _settings is null
                    // The login method will handle null settings appropriately
                    _settings = null;
                }
            }
        }

        /// <summary>
        /// Handles login requests and generates a JWT token.
        /// </summary>
        public string Login(RequestContext context, string requestBody)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                LoginRequest request;
                try
                {
                    request = RestApiJsonSerializer.Deserialize<LoginRequest>(requestBody);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                // Validate username
                if (!InputValidator.ValidateUsername(request.Username, out string usernameError))
                {
                    // InputValidator supplies the error text, and the ArgumentException maps to
                    // status 400.
                    return CreateErrorResponse(context, new ArgumentException(usernameError));
                }

                // Validate password
                if (!InputValidator.ValidatePassword(request.Password, out string passwordError))
                {
                    return CreateErrorResponse(context, new ArgumentException(passwordError));
                }


                // Check credentials against new password-based system if available
                bool credentialsValid = false;
                string authenticatedUsername = null;

                // A null or empty user list skips checking altogether. A warning naming the
                // submitted username is logged, and the request falls through to the 401 below.
                if (_settings != null && _settings.ApiUsers != null && _settings.ApiUsers.Count > 0)
                {
                    // Usernames match ignoring case, and only enabled users count. If two enabled
                    // entries differ only by case, such as "Admin" and "admin", the first in list
                    // order is the only one checked.
                    var user = _settings.ApiUsers.FirstOrDefault(u =>
                        string.Equals(u.Username, request.Username, StringComparison.OrdinalIgnoreCase) && u.Enabled);

                    if (user != null && user.VerifyPassword(request.Password))
                    {
                        credentialsValid = true;
                        // The token carries the stored spelling, not the request's. Logging in as
                        // "ADMIN" against a stored "admin" issues a token for "admin".
                        authenticatedUsername = user.Username;
                    }
                }
                else
                {
                    // Log when credentials cannot be checked
                    RestApiLogger.LogWarning($"Login attempt failed: No API users configured. Username: {request.Username}");
                }

                // Validate credentials
                if (!credentialsValid)
                {
                    // The same 401 message is returned for an unknown user, a disabled user and a
                    // wrong password.
                    return CreateErrorResponse(context, "Invalid username or password", 401);
                }

                // Generate JWT token
                var token = _jwtService.GenerateToken(authenticatedUsername);

                // ExpiresIn is whatever lifetime, in seconds, the JWT service reports for newly
                // issued tokens.
                var response = new LoginResponse
                {
                    Token = token,
                    Username = authenticatedUsername,
                    ExpiresIn = _jwtService.GetTokenExpirationSeconds()
                };

                return CreateSuccessResponse(response);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Handles token validation requests.
        /// Returns success if token is valid, error if invalid.
        /// </summary>
        public string VerifyToken(RequestContext context, string requestBody)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                VerifyTokenRequest request;
                try
                {
                    request = RestApiJsonSerializer.Deserialize<VerifyTokenRequest>(requestBody);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                // Validate token format
                if (!InputValidator.ValidateToken(request.Token, out string tokenError))
                {
                    return CreateErrorResponse(context, new ArgumentException(tokenError));
                }

                // Validate token
                var principal = _jwtService.ValidateToken(request.Token);
                // A null principal from ValidateToken is the only failure signal used here, and it
                // is answered with 401.
                if (principal == null)
                {
                    return CreateErrorResponse(context, "Invalid or expired token", 401);
                }

                // Unlike RefreshToken, verification does not consult the configured user list. A
                // non-null principal is enough to report Valid = true.
                var username = JwtAuthenticationService.GetUsername(principal);

                var response = new TokenVerificationResponse
                {
                    Valid = true,
                    Username = username
                };

                return CreateSuccessResponse(response);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Handles token refresh requests.
        /// Validates the old token and issues a new one with extended expiration.
        /// </summary>
        public string RefreshToken(RequestContext context, string requestBody)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                RefreshTokenRequest request;
                try
                {
                    request = RestApiJsonSerializer.Deserialize<RefreshTokenRequest>(requestBody);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                // Validate token format
                if (!InputValidator.ValidateToken(request.Token, out string tokenError))
                {
                    return CreateErrorResponse(context, new ArgumentException(tokenError));
                }

                // The old token must still pass ValidateToken; a null principal ends the refresh
                // with 401.
                var principal = _jwtService.ValidateToken(request.Token);

                if (principal == null)
                {
                    return CreateErrorResponse(context, "Invalid or expired token. Cannot refresh.", 401);
                }

                // Get username from token
                var username = JwtAuthenticationService.GetUsername(principal);

                // A token that validates but carries no username is refused with 401 rather than
                // being reissued for an empty name.
                if (string.IsNullOrWhiteSpace(username))
                {
                    return CreateErrorResponse(context, "Invalid token: username not found", 401);
                }

                // Ensure the user is still configured and enabled
                if (_settings?.ApiUsers == null || !_settings.ApiUsers.Any(u =>
                        string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase) && u.Enabled))
                {
                    // A user removed from the settings, or disabled, can no longer refresh even
                    // with a valid token. The message matches the invalid-token case, so the two
                    // cases look the same to the client.
                    return CreateErrorResponse(context, "Invalid or expired token. Cannot refresh.", 401);
                }

                // Generate new token
                var newToken = _jwtService.GenerateToken(username);

                // The new token is issued for the name read from the old token, with a fresh
                // lifetime from the service.
                var response = new LoginResponse
                {
                    Token = newToken,
                    Username = username,
                    ExpiresIn = _jwtService.GetTokenExpirationSeconds()
                };

                return CreateSuccessResponse(response);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }
    }

    #region Request/Response Models

    /// <summary>
    /// Both properties default to empty strings, so fields absent from the JSON reach
    /// InputValidator as "" rather than null.
    /// </summary>
    public class LoginRequest
    {
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }

    public class LoginResponse
    {
        public string Token { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public int ExpiresIn { get; set; } // Expiration time in seconds
    }

    /// <summary>
    /// Token stays null when the field is absent, and InputValidator.ValidateToken then decides the
    /// outcome.
    /// </summary>
    public class VerifyTokenRequest
    {
        public string Token { get; set; }
    }

    public class TokenVerificationResponse
    {
        public bool Valid { get; set; }
        public string Username { get; set; }
    }

    public class RefreshTokenRequest
    {
        public string Token { get; set; }
    }

    #endregion
}
