using System.Threading.Tasks;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Represents a route handler that processes a request and returns a response string.
    /// </summary>
    /// <param name="context">The request context containing HTTP request information and parameters.</param>
    /// <returns>A task containing the response string.</returns>
    internal delegate Task<string> RouteHandler(RequestContext context);
}
