using System;
using System.Net;
using System.Threading.Tasks;
using CalroVex.Common.TriosRestApi.Services;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Middleware for JWT authentication
    /// </summary>
    internal class AuthenticationMiddleware : IMiddleware
    {
        private readonly bool _jwtEnabled;
        private readonly JwtAuthenticationService _jwtService;
        private readonly RestApiSettings _settings;

        /// <summary>
        /// Initializes a new instance of the AuthenticationMiddleware class
        /// </summary>
        /// <param name="jwtEnabled">Whether JWT authentication is enabled</param>
        /// <param name="jwtService">JWT authentication service</param>
        /// <param name="settings">REST API settings</param>
        public AuthenticationMiddleware(bool jwtEnabled, JwtAuthenticationService jwtService, RestApiSettings settings)
        {
            _jwtEnabled = jwtEnabled;
            _jwtService = jwtService;
            _settings = settings;
        }

        /// <summary>
        /// Invokes the authentication middleware
        /// </summary>
        public async Task<bool> InvokeAsync(RequestContext context, Func<Task<bool>> next)
        {
            // Skip authentication for public endpoints (login, OPTIONS, root, etc.)
            if (!_jwtEnabled || context.IsPublicEndpoint)
            {
                // JWT disabled or public endpoint - continue without authentication
                return await next().ConfigureAwait(false);
            }

            // Get Authorization header
            var authHeader = context.Request.Headers["Authorization"];
            // The scheme prefix is matched case-insensitively; a missing or non-Bearer header
            // stops the chain with 401.
            if (string.IsNullOrWhiteSpace(authHeader) || !authHeader.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                // Return 401 Unauthorized
                context.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
                var errorResponse = new ApiResponse<object>
                {
                    Success = false,
                    Error = "JWT authentication required. Please provide a valid token in the Authorization header (Bearer token)."
                };
                context.ResponseContent = RestApiJsonSerializer.Serialize(errorResponse);
                context.IsHandled = true;
                return false; // Stop middleware chain
            }

            // Extract token (remove "Bearer " prefix)
            string token = authHeader.Substring("Bearer ".Length).Trim();
            
            // Validate token
            var principal = _jwtService?.ValidateToken(token);
            // A null service also lands here, so with JWT enabled but no service every protected
            // request is rejected.
            if (principal == null)
            {
                // Return 401 Unauthorized
                context.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
                var errorResponse = new ApiResponse<object>
                {
                    Success = false,
                    Error = "Invalid or expired JWT token. Please login again."
                };
                context.ResponseContent = RestApiJsonSerializer.Serialize(errorResponse);
                context.IsHandled = true;
                return false; // Stop middleware chain
            }

            // Set user in context
            context.User = principal;

            // Continue to next middleware
            return await next().ConfigureAwait(false);
        }
    }
}
