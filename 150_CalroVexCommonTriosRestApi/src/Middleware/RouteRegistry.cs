using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalroVex.Common.TriosRestApi.Infrastructure;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Registry for REST API routes.
    /// Maps HTTP method + path to route handler.
    /// </summary>
    internal class RouteRegistry
    {
            /// <summary>
            /// Per-version routes keyed method, then version, then path; only GetHandler with a
            /// non-empty version consults this table.
            /// </summary>
            private readonly Dictionary<string, Dictionary<string, Dictionary<string, RouteHandler>>> _versionedRoutes;
            /// <summary>
            /// Unversioned routes keyed method, then path; GetHandler falls back to this table for
            /// any version, so a legacy route answers under "v1", "v2" and so on.
            /// </summary>
            private readonly Dictionary<string, Dictionary<string, RouteHandler>> _legacyRoutes;
        /// <summary>
        /// Per-method list of instrument routes tried in registration order; the first regex that
        /// matches wins, so register specific suffixes before parameterized ones that would also
        /// match.
        /// </summary>
        private readonly Dictionary<string, List<(string PathSuffix, Regex PathRegex, RouteHandler Handler)>> _instrumentRoutes;
        
        /// <summary>
        /// Ordinal, case-sensitive prefix: "Instruments/TMA/run" does not match; alias paths are
        /// rewritten to this exact casing by the middleware.
        /// </summary>
        private const string InstrumentsPrefix = "instruments/";

        /// <summary>
        /// Initializes a new instance of the RouteRegistry class.
        /// </summary>
        public RouteRegistry()
        {
                _versionedRoutes = new Dictionary<string, Dictionary<string, Dictionary<string, RouteHandler>>>();
                _legacyRoutes = new Dictionary<string, Dictionary<string, RouteHandler>>();
            _instrumentRoutes = new Dictionary<string, List<(string, Regex, RouteHandler)>>();
        }

        /// <summary>
        /// Registers a route handler for the specified HTTP method and path.
        /// </summary>
        /// <param name="method">HTTP method (GET, POST, PUT, DELETE, etc.).</param>
        /// <param name="path">Route path (e.g., "health", "run").</param>
        /// <param name="handler">Route handler function.</param>
        /// <param name="version">Optional API version. If null, registers as legacy route.</param>
        public void Register(HttpMethod method, string path, RouteHandler handler, string version = null)
        {
            Register(method.ToHttpMethodString(), path, handler, version);
        }

        /// <summary>
        /// Registers a route handler for the specified HTTP method and path.
        /// </summary>
        /// <param name="method">HTTP method (GET, POST, PUT, DELETE, etc.).</param>
        /// <param name="path">Route path (e.g., "health", "run").</param>
        /// <param name="handler">Route handler function.</param>
        /// <param name="version">Optional API version. If null, registers as legacy route.</param>
        public void Register(string method, string path, RouteHandler handler, string version = null)
        {
            if (string.IsNullOrEmpty(method))
                throw new ArgumentNullException(nameof(method));
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));

            // Methods are stored upper-case so "get" and "GET" register the same route; paths are
            // stored as given and matched case-sensitively.
            method = method.ToUpperInvariant();

            // If no version specified, register as legacy route (backward compatibility)
            if (string.IsNullOrEmpty(version))
            {
                if (!_legacyRoutes.ContainsKey(method))
                {
                    _legacyRoutes[method] = new Dictionary<string, RouteHandler>();
                }
                // Registering the same method and path again replaces the earlier handler without
                // error.
                _legacyRoutes[method][path] = handler;
                return;
            }

            // Register as versioned route
            if (!_versionedRoutes.ContainsKey(method))
            {
                _versionedRoutes[method] = new Dictionary<string, Dictionary<string, RouteHandler>>();
            }
            if (!_versionedRoutes[method].ContainsKey(version))
            {
                _versionedRoutes[method][version] = new Dictionary<string, RouteHandler>();
            }
            // Same overwrite rule as legacy routes: a duplicate method, version and path silently
            // replaces the previous handler.
            _versionedRoutes[method][version][path] = handler;
        }

        /// <summary>
        /// Gets the route handler for the specified method and path.
        /// </summary>
        /// <param name="method">HTTP method.</param>
        /// <param name="path">Route path.</param>
        /// <param name="version">API version (default: "v1"). Versioned routes are checked first, then legacy routes.</param>
        /// <returns>Route handler if found; otherwise null.</returns>
        public RouteHandler GetHandler(string method, string path, string version = "v1")
        {
            if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(path))
                return null;

            method = method.ToUpperInvariant();

                // An empty or null version skips the versioned table entirely and only legacy
                // routes can match.
                if (!string.IsNullOrEmpty(version))
                {
                    if (_versionedRoutes.TryGetValue(method, out var versions) &&
                        versions.TryGetValue(version, out var routesForVersion) &&
                        routesForVersion.TryGetValue(path, out var versionedHandler))
                    {
                        return versionedHandler;
                    }
                }

            // Fallback means an unknown version such as "v9" still reaches legacy handlers, while
            // a versioned-only route is found only under its exact version string.
            if (_legacyRoutes.ContainsKey(method) && _legacyRoutes[method].ContainsKey(path))
            {
                return _legacyRoutes[method][path];
            }

            return null;
        }

        /// <summary>
        /// Checks if a route exists for the specified method and path.
        /// </summary>
        /// <param name="method">HTTP method.</param>
        /// <param name="path">Route path.</param>
        /// <param name="version">API version (default: "v1"). Versioned routes are checked first, then legacy routes.</param>
        /// <returns>True if route exists; otherwise false.</returns>
        public bool HasRoute(string method, string path, string version = "v1")
        {
            // Same lookup as GetHandler, so legacy routes count as present under every version.
            return GetHandler(method, path, version) != null;
        }

        /// <summary>
        /// Gets available API versions for a specific method and path.
        /// </summary>
        /// <param name="method">HTTP method.</param>
        /// <param name="path">Route path.</param>
        /// <returns>List of available API versions that contain this route.</returns>
        public List<string> GetAvailableVersions(string method, string path)
        {
            var versions = new List<string>();

            if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(path))
                return versions;

            method = method.ToUpperInvariant();

                // Versions come back in dictionary enumeration order, not sorted.
                if (_versionedRoutes.ContainsKey(method))
                {
                    foreach (var versionEntry in _versionedRoutes[method])
                    {
                        if (versionEntry.Value.ContainsKey(path))
                        {
                            versions.Add(versionEntry.Key);
                        }
                    }
                }

                // A legacy route is reported as "v1" because GetHandler defaults to that version;
                // it is added once even if "v1" is also registered explicitly.
                if (_legacyRoutes.ContainsKey(method) && _legacyRoutes[method].ContainsKey(path))
                {
                    if (!versions.Contains("v1"))
                        versions.Add("v1");
                }

            return versions;
        }

        /// <summary>
        /// Registers an instrument-specific route with path parameter support.
        /// </summary>
        /// <param name="method">HTTP method (GET, POST, PUT, DELETE, etc.).</param>
        /// <param name="pathSuffix">Path suffix after instrument ID (e.g., "run/start" or "configuration/{name}").</param>
        /// <param name="handler">Route handler function.</param>
        public void RegisterInstrumentRoute(HttpMethod method, string pathSuffix, RouteHandler handler)
        {
            RegisterInstrumentRoute(method.ToHttpMethodString(), pathSuffix, handler);
        }

        /// <summary>
        /// Registers an instrument-specific route with path parameter support.
        /// </summary>
        /// <param name="method">HTTP method (GET, POST, PUT, DELETE, etc.).</param>
        /// <param name="pathSuffix">Path suffix after instrument ID (e.g., "run/start" or "configuration/{name}").</param>
        /// <param name="handler">Route handler function.</param>
        public void RegisterInstrumentRoute(string method, string pathSuffix, RouteHandler handler)
        {
            // Null and empty inputs both throw ArgumentNullException; an empty method or suffix is
            // reported under the handler's name because the name is chosen by null checks only.
            if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(pathSuffix) || handler == null)
                throw new ArgumentNullException(method == null ? nameof(method) : pathSuffix == null ? nameof(pathSuffix) : nameof(handler));

            method = method.ToUpperInvariant();
            
            if (!_instrumentRoutes.ContainsKey(method))
            {
                _instrumentRoutes[method] = new List<(string, Regex, RouteHandler)>();
            }
            
            // Convert path with parameters to regex pattern
            Regex pathRegex;
            // Any "{" turns the suffix into a pattern; the literal parts of such a suffix are not
            // regex-escaped, so characters like "." keep their regex meaning there.
            if (pathSuffix.Contains("{"))
            {
                // Path has parameters - convert {param} to named capture groups
                string regexPattern = "^" + Regex.Replace(pathSuffix, @"\{([^}]+)\}", "(?<$1>[^/]+)") + "$";
                // Example: "configuration/{name}" becomes "^configuration/(?<name>[^/]+)$", so a
                // parameter captures one path segment and never a "/". Parameter names must be
                // valid regex group names or the Regex constructor throws here.
                pathRegex = new Regex(regexPattern);
                // Both branches append, so registering the same suffix twice leaves two entries
                // and only the first is ever reached.
                _instrumentRoutes[method].Add((pathSuffix, pathRegex, handler));
            }
            else
            {
                // Simple path without parameters
                pathRegex = new Regex("^" + Regex.Escape(pathSuffix) + "$");
                _instrumentRoutes[method].Add((pathSuffix, pathRegex, handler));
            }
        }

        /// <summary>
        /// Tries to match an instrument-specific route and extract path parameters.
        /// </summary>
        /// <param name="method">HTTP method.</param>
        /// <param name="path">Full path including instrument ID (e.g., "instruments/TMA/run/start").</param>
        /// <param name="context">Request context to store instrument ID and path parameters in.</param>
        /// <param name="version">API version (default: "v1").</param>
        /// <returns>Route handler if matched; otherwise null.</returns>
        public RouteHandler TryGetInstrumentRoute(string method, string path, RequestContext context, string version = "v1")
        {
            if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(path) || context == null)
                return null;

            // Check if path starts with "instruments/"
            if (!path.StartsWith(InstrumentsPrefix))
                return null;

            // Extract instrument ID and remaining path
            string remainingPath = path.Substring(InstrumentsPrefix.Length);
            // Example: "instruments/TMA/run/start" gives remainingPath "TMA/run/start", split at
            // the first "/" into id "TMA" and suffix "run/start".
            int firstSlash = remainingPath.IndexOf('/');
            
            // "instruments/TMA" with no trailing segment matches no instrument route.
            if (firstSlash < 0)
                return null; // No instrument ID followed by path
                
            // The id is taken as is: any non-empty segment is accepted, and "instruments//run"
            // yields an empty id.
            string instrumentId = remainingPath.Substring(0, firstSlash);
            string instrumentPath = remainingPath.Substring(firstSlash + 1);
            
            method = method.ToUpperInvariant();
            
            if (!_instrumentRoutes.ContainsKey(method))
                return null;

            foreach (var routeEntry in _instrumentRoutes[method])
            {
                // The suffix regexes are anchored at both ends, so "run/start/extra" does not
                // match "run/start".
                Match match = routeEntry.PathRegex.Match(instrumentPath);
                if (match.Success)
                {
                    // Store instrument ID and path parameters in context
                    context.Properties["InstrumentId"] = instrumentId;
                    
                    // Extract path parameters from regex groups
                    var groupNames = routeEntry.PathRegex.GetGroupNames();
                    foreach (var name in groupNames)
                    {
                        // Regex reports unnamed groups by their number as text, so names that
                        // parse as integers are skipped and only {param} names are stored.
                        if (name != "0" && !int.TryParse(name, out _)) // Skip numbered groups and anonymous groups
                        {
                            if (match.Groups[name].Success)
                            {
                                // Parameters are stored under "RouteParam_" plus the name, e.g.
                                // "RouteParam_name" for "configuration/{name}".
                                context.Properties["RouteParam_" + name] = match.Groups[name].Value;
                            }
                        }
                    }
                    
                    return routeEntry.Handler;
                }
            }

            return null;
        }

    }
}
