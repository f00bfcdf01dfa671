using System;
using CalroVex.Common.PyThunk;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Base class for REST API handlers with common helper methods.
    /// </summary>
    internal abstract class BaseApiHandler
    {
        /// <summary>
        /// Gets the AppProxy instance.
        /// </summary>
        protected AppProxy GetAppProxy()
        {
            return new AppProxy();
        }

        /// <summary>
        /// Creates an error response and sets the HTTP status code.
        /// </summary>
        /// <param name="context">Request context to set status code on</param>
        /// <param name="errorMessage">Error message</param>
        /// <param name="statusCode">HTTP status code (default: 400)</param>
        /// <returns>JSON error response</returns>
        protected string CreateErrorResponse(RequestContext context, string errorMessage, int statusCode = 400)
        {
            if (context != null)
            {
                context.ResponseStatusCode = statusCode;
            }

            var response = new ApiResponse<object>
            {
                Success = false,
                Error = ErrorSanitizer.SanitizeErrorMessage(errorMessage, "An error occurred processing your request.")
            };

            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Creates an error response and sets the HTTP status code based on exception type.
        /// </summary>
        /// <param name="context">Request context to set status code on</param>
        /// <param name="ex">Exception to determine status code from</param>
        /// <returns>JSON error response</returns>
        protected string CreateErrorResponse(RequestContext context, Exception ex)
        {
            var statusCode = DetermineStatusCodeFromException(ex);
            if (context != null)
            {
                context.ResponseStatusCode = statusCode;
            }

            // Log the full exception details for debugging
            RestApiLogger.LogError($"Exception in handler: {ex.GetType().Name}", ex);

            var response = new ApiResponse<object>
            {
                Success = false,
                Error = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
            };

            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Creates an error response (legacy method, no HTTP status code is set).
        /// </summary>
        [Obsolete("Use CreateErrorResponse(RequestContext, string, int) instead to set proper HTTP status codes")]
        protected string CreateErrorResponse(string errorMessage)
        {
            var response = new ApiResponse<object>
            {
                Success = false,
                Error = ErrorSanitizer.SanitizeErrorMessage(errorMessage, "An error occurred processing your request.")
            };

            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Creates an error response (legacy method, no HTTP status code is set).
        /// </summary>
        [Obsolete("Use CreateErrorResponse(RequestContext, Exception) instead to set proper HTTP status codes")]
        protected string CreateErrorResponse(Exception ex)
        {
            // Log the full exception details for debugging
            RestApiLogger.LogError($"Exception in handler: {ex.GetType().Name}", ex);

            var response = new ApiResponse<object>
            {
                Success = false,
                Error = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
            };

            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Creates a success response with data.
        /// </summary>
        protected string CreateSuccessResponse<T>(T data)
        {
            var response = new ApiResponse<T>
            {
                Success = true,
                Data = data
            };

            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Determines the appropriate HTTP status code based on the exception type.
        /// </summary>
        /// <param name="ex">Exception to analyze</param>
        /// <returns>Appropriate HTTP status code</returns>
        private int DetermineStatusCodeFromException(Exception ex)
        {
            // Client errors (400)
            if (ex is ArgumentException || ex is ArgumentNullException)
            {
                return 400; // Bad Request
            }
            
            // Authentication/Authorization errors (403)
            if (ex is UnauthorizedAccessException)
            {
                return 403; // Forbidden
            }

            // Invalid operation - check if it's payload-related
            if (ex is InvalidOperationException invalidOpEx)
            {
                // Check if it's a payload size issue
                if (invalidOpEx.Message != null && 
                    (invalidOpEx.Message.IndexOf("too large", StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    return 413; // Payload Too Large
                }
                // Otherwise treat as client error
                return 400; // Bad Request
            }

            // Not supported errors (501)
            if (ex is NotSupportedException)
            {
                return 501; // Not Implemented
            }

            // Default to 500 for server errors
            return 500; // Internal Server Error
        }
    }
}
