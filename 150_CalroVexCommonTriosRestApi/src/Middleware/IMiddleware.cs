using System;
using System.Threading.Tasks;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Defines the contract for middleware implementations.
    /// </summary>
    internal interface IMiddleware
    {
        /// <summary>
        /// Executes the middleware logic and optionally calls the next middleware in the pipeline.
        /// </summary>
        /// <param name="context">The request context.</param>
        /// <param name="next">The next middleware delegate.</param>
        /// <returns>A task containing true if the request was handled; otherwise, false.</returns>
        Task<bool> InvokeAsync(RequestContext context, Func<Task<bool>> next);
    }
}
