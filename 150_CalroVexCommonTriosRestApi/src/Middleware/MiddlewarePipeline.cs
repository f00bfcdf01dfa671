using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Manages the middleware pipeline execution
    /// </summary>
    internal class MiddlewarePipeline
    {
        private readonly List<IMiddleware> _middleware;

        /// <summary>
        /// Initializes a new instance of the MiddlewarePipeline class
        /// </summary>
        public MiddlewarePipeline()
        {
            _middleware = new List<IMiddleware>();
        }

        /// <summary>
        /// Adds middleware to the pipeline
        /// </summary>
        /// <param name="middleware">Middleware to add</param>
        /// <returns>This pipeline for method chaining</returns>
        public MiddlewarePipeline Use(IMiddleware middleware)
        {
            if (middleware == null)
                throw new ArgumentNullException(nameof(middleware));
            _middleware.Add(middleware);
            return this;
        }

        /// <summary>
        /// Executes the middleware pipeline
        /// </summary>
        /// <param name="context">Request context</param>
        /// <returns>True if the request should continue to the router, false if handled by middleware</returns>
        public async Task<bool> ExecuteAsync(RequestContext context)
        {
            if (_middleware.Count == 0)
            {
                return true;
            }

            int index = 0;
            Func<Task<bool>> next = null;
            // Each call of next runs the following middleware; middleware run in the order given
            // to Use.
            next = async () =>
            {
                // Once a middleware sets IsHandled, the rest are skipped. Reaching the end returns
                // true, meaning the router should handle the request.
                if (index >= _middleware.Count || context.IsHandled)
                {
                    return true;
                }

                var current = _middleware[index++];
                return await current.InvokeAsync(context, next).ConfigureAwait(false);
            };

            return await next().ConfigureAwait(false);
        }
    }
}
