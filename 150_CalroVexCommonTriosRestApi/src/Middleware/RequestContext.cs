namespace CalroVex.Common.TriosRestApi.Middleware
{
    using System;
    using System.Collections.Concurrent;
    using System.Net;
    using System.Security.Principal;

    /// <summary>
    /// Shared context passed through the middleware chain.
    /// </summary>
    internal class RequestContext
    {
        /// <summary>
        /// The API version defaults to "v1" when nothing sets it.
        /// </summary>
        public string ApiVersion { get; set; } = "v1"; // Default to v1
        public HttpListenerRequest? Request { get; set; }
        public HttpListenerResponse? Response { get; set; }
        public string? Path { get; set; }
        public string? Method { get; set; }
        /// <summary>
        /// Empty or null disables loopback bypass and address-based limiting for the request.
        /// </summary>
        public string? ClientIp { get; set; }
        public string? RequestBody { get; set; }
        public string? ResponseContent { get; set; }
        /// <summary>
        /// When true, the request skips rate limiting.
        /// </summary>
        public bool IsPublicEndpoint { get; set; }
        public IPrincipal? User { get; set; }
        /// <summary>
        /// Set by a middleware that has already written the response, so later steps know the
        /// response is final.
        /// </summary>
        public bool IsHandled { get; set; }
        public Exception? Exception { get; set; }
        /// <summary>
        /// Stays null until a middleware chooses a status.
        /// </summary>
        public int? ResponseStatusCode { get; set; }

        /// <summary>
        /// Optional override for query string during unit tests only.
        /// </summary>
        internal string? UnitTestQueryString { get; set; }

        /// <summary>
        /// Dictionary for storing custom properties that middleware can use to communicate.
        /// </summary>
        public ConcurrentDictionary<string, object> Properties { get; } = new ConcurrentDictionary<string, object>();
    }
}
