/*
 * Wraps the rest of the middleware chain: it awaits next and, if anything later in the chain
 * throws, records the exception on the context, logs it, and writes a JSON ApiResponse whose
 * message comes from ErrorSanitizer. MiddlewarePipeline lets each middleware call next itself, so
 * only entries registered after this one are covered. On an exception it returns false, so the
 * pipeline reports the request as handled.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Middleware for global error handling. Reusable class.
    /// </summary>
    internal class ErrorHandlingMiddleware : IMiddleware
    {
        /// <summary>
        /// Invokes the error handling middleware
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InvokeAsync(RequestContext context, System.Func<System.Threading.Tasks.Task<bool>> next)
        {
            try
            {
                return await next().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                RestApiLogger.LogError("Error processing request: " + ex.GetType().Name, ex);

                // A status that is already set and nonzero is kept, so 404 stays 404, while null
                // or 0 becomes 500.
                try
                {
                    // Set default error response
                    int statusCode = (context.ResponseStatusCode ?? 0) == 0 ? 500 : context.ResponseStatusCode.Value;
                    context.ResponseStatusCode = statusCode;
                    var errorResponse2 = new ApiResponse<object>
                    {
                        Success = false,
                        // SECURITY: Sanitize error messages before sending to client
                        Error = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
                    };
                    string jsonError = RestApiJsonSerializer.Serialize(errorResponse2);
                    context.ResponseContent = jsonError;
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = statusCode;
                    context.IsHandled = true;
                }
                catch (Exception serEx)
                {
                    // The request is marked handled even when no error body could be built.
                    RestApiLogger.LogError("Failed to serialize error response in ErrorHandlingMiddleware", serEx);
                    context.IsHandled = true;
                }
                
                // Return false to stop middleware chain
                return false;
            }
        }
    }
}
