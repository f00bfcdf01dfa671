using System.Threading.Tasks;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Middleware for CORS (Cross-Origin Resource Sharing) headers. Reusable class.
    /// </summary>
    internal class CorsMiddleware : IMiddleware
    {
        /// <summary>
        /// Invokes the CORS middleware
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InvokeAsync(RequestContext context, System.Func<System.Threading.Tasks.Task<bool>> next)
        {
            // Add CORS headers
            context.Response.Headers.Add("Access-Control-Allow-Origin", "*");
            // Headers are added before the OPTIONS check so preflight responses carry them too.
            context.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE, OPTIONS");
            context.Response.Headers.Add("Access-Control-Allow-Headers", "Content-Type, Authorization");
            
            // Fix X-UA-Compatible security warning by setting X-UA-Compatible header
            context.Response.Headers.Add("X-UA-Compatible", "IE=edge");
            context.Response.Headers.Add("X-Content-Type-Options", "nosniff");
            
            // Handle OPTIONS (preflight)
            if (context.Method == "OPTIONS")
            {
                // Set status on the actual response
                context.Response.StatusCode = 200;
                
                // Mark as handled so router doesn't process again
                context.IsHandled = true;
                
                // Return false to stop middleware chain early (no other middleware needed for OPTIONS)
                return false;
            }

            // Continue to next middleware
            return await next().ConfigureAwait(false);
        }
    }
}
