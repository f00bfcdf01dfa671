using System.Net;
using System.Threading.Tasks;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Middleware for IP address filtering and validation. Reusable class.
    /// </summary>
    internal class IpFilteringMiddleware : IMiddleware
    {
        private readonly bool _allowRemoteConnections;
        private readonly System.Collections.Generic.List<string> _allowedIpAddresses;

        /// <summary>
        /// Initializes a new instance of the IpFilteringMiddleware class
        /// </summary>
        /// <param name="allowRemoteConnections">Whether to allow remote connections</param>
        /// <param name="allowedIpAddresses">List of allowed IP addresses (empty means allow all)</param>
        public IpFilteringMiddleware(bool allowRemoteConnections, System.Collections.Generic.List<string> allowedIpAddresses)
        {
            _allowRemoteConnections = allowRemoteConnections;
            _allowedIpAddresses = allowedIpAddresses ?? new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Invokes the IP filtering middleware
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InvokeAsync(RequestContext context, System.Func<System.Threading.Tasks.Task<bool>> next)
        {
            // If remote connections are allowed and an allow list is set, reject addresses not on it
            if (_allowRemoteConnections && _allowedIpAddresses.Count > 0)
            {
                // Recorded client IP may come from X-Forwarded-For, which the client controls; it
                // is for information only and not used in the allow check.
                string clientIp = GetClientIpAddress(context.Request);
                context.ClientIp = clientIp;

                // The allow list is checked against the connection's own address, not request headers
                string remoteIp = GetRemoteIpAddress(context.Request);
                
                // Filtering applies only when remote connections are allowed and the list is
                // non-empty; otherwise every address passes this middleware.
                if (!IsIpAllowed(remoteIp))
                {
                    RestApiLogger.LogWarning("Access denied for IP: " + remoteIp);
                    context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                    context.Response.StatusDescription = "Forbidden";
                    context.IsHandled = true;
                    return false; // Stop middleware chain
                }
            }
            else
            {
                // Store client IP even if not filtering
                context.ClientIp = GetClientIpAddress(context.Request);
            }

            // Continue to next middleware
            return await next().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the client IP address from the request
        /// </summary>
        private string GetClientIpAddress(HttpListenerRequest request)
        {
            // Check for X-Forwarded-For header (for proxy scenarios)
            string forwardedFor = request.Headers["X-Forwarded-For"];
            if (!string.IsNullOrEmpty(forwardedFor))
            {
                // The first entry of a comma-separated list is taken as the originating client.
                string[] ips = forwardedFor.Split(',');
                if (ips.Length > 0)
                {
                    return ips[0].Trim();
                }
            }

            // Fall back to remote endpoint
            return GetRemoteIpAddress(request);
        }

        /// <summary>
        /// Gets the IP address of the connected peer
        /// </summary>
        private string GetRemoteIpAddress(HttpListenerRequest request)
        {
            if (request.RemoteEndPoint != null)
            {
                return request.RemoteEndPoint.Address.ToString();
            }

            return "unknown";
        }

        /// <summary>
        /// Checks if an IP address is allowed
        /// </summary>
        private bool IsIpAllowed(string clientIp)
        {
            // An unknown peer is denied while filtering is active.
            if (string.IsNullOrEmpty(clientIp) || clientIp == "unknown")
            {
                // If we can't determine IP, deny by default when filtering is enabled
                return false;
            }

            // Always allow localhost/local connections
            if (clientIp == "127.0.0.1" || clientIp == "::1" || clientIp.StartsWith("127."))
            {
                return true;
            }

            // If no allowed IPs specified, allow all (filtering disabled)
            if (_allowedIpAddresses.Count == 0)
            {
                return true;
            }

            // Check exact match
            if (_allowedIpAddresses.Contains(clientIp))
            {
                return true;
            }

            // Check CIDR ranges
            foreach (string allowedIp in _allowedIpAddresses)
            {
                // Entries containing a slash are treated as CIDR ranges; others only match exactly
                // as strings.
                if (allowedIp.Contains("/"))
                {
                    if (IsIpInRange(clientIp, allowedIp))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if an IP address is in a CIDR range
        /// </summary>
        private bool IsIpInRange(string ipAddress, string cidrRange)
        {
            try
            {
                string[] parts = cidrRange.Split('/');
                if (parts.Length != 2)
                {
                    return false;
                }

                if (!IPAddress.TryParse(ipAddress, out IPAddress ip))
                {
                    return false;
                }

                if (!IPAddress.TryParse(parts[0], out IPAddress network))
                {
                    return false;
                }

                if (!int.TryParse(parts[1], out int prefixLength))
                {
                    return false;
                }

                // IPv4 never matches an IPv6 range; an IPv4-mapped IPv6 peer address will
                // therefore not match an IPv4 range.
                if (ip.AddressFamily != network.AddressFamily)
                {
                    return false; // Different address families
                }

                // Convert to bytes for comparison
                byte[] ipBytes = ip.GetAddressBytes();
                byte[] networkBytes = network.GetAddressBytes();

                // Calculate byte and bit indices
                int byteIndex = prefixLength / 8;
                // A prefix longer than the address makes the byte loop index past the array; that
                // exception is caught below and treated as not allowed.
                int bitIndex = prefixLength % 8;

                // Compare bytes
                for (int i = 0; i < byteIndex; i++)
                {
                    if (ipBytes[i] != networkBytes[i])
                    {
                        return false;
                    }
                }

                // Compare remaining bits
                if (bitIndex > 0 && byteIndex < ipBytes.Length)
                {
                    // Shift leaves the top bitIndex bits set in the low byte, e.g. bitIndex 4
                    // gives 0xF0.
                    int mask = 0xFF << (8 - bitIndex);
                    if ((ipBytes[byteIndex] & mask) != (networkBytes[byteIndex] & mask))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
