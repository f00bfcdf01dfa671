namespace CalroVex.Common.TriosRestApi.Middleware
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
 
    /// <summary>
    /// Middleware that implements rate limiting to prevent API abuse.
    /// Can limit by user, IP address, or both.
    /// </summary>
    internal class RateLimitingMiddleware : IMiddleware, IDisposable
    {
        private readonly bool _enabled;
        private readonly int _maxRequestsPerMinute;
        private readonly int _maxRequestsPerHour;
        private readonly bool _limitByUser;
        private readonly bool _limitByIp;
        private readonly ConcurrentDictionary<string, RateLimitTracker> _rateLimitTrackers;
        private readonly Timer _cleanupTimer;
        private readonly object _rateLimitLock = new object();
        private const int CleanupIntervalMinutes = 15;
        private const int TrackerExpirationHours = 2;

        public RateLimitingMiddleware(
            bool enabled = true,
            int maxRequestsPerMinute = 120,
            int maxRequestsPerHour = 7200,
            bool limitByUser = true,
            bool limitByIp = true)
        {
            _enabled = enabled;
            _maxRequestsPerMinute = maxRequestsPerMinute;
            _maxRequestsPerHour = maxRequestsPerHour;
            _limitByUser = limitByUser;
            _limitByIp = limitByIp;
            _rateLimitTrackers = new ConcurrentDictionary<string, RateLimitTracker>();
            // The first cleanup runs 15 minutes after construction and then every 15 minutes, on a
            // thread-pool thread. It runs at the same time as requests, which is why the
            // dictionary is concurrent.
            _cleanupTimer = new Timer(CleanupOldTrackers, null, TimeSpan.FromMinutes(CleanupIntervalMinutes), TimeSpan.FromMinutes(CleanupIntervalMinutes));
        }

        public async Task<bool> InvokeAsync(RequestContext context, Func<Task<bool>> next)
        {
            // If rate limiting is disabled or this is a public endpoint, skip checking
            if (!_enabled)
            {
                return await next().ConfigureAwait(false);
            }

            if (context.IsPublicEndpoint)
            {
                return await next().ConfigureAwait(false);
            }

            // Bypass throttling entirely for IPv4 or IPv6 loopback literals (e.g. integration tests to 127.0.0.1 / ::1).
            // Do not treat hostname "localhost" as loopback here.
            if (IsLoopbackClientIp(context.ClientIp))
            {
                return await next().ConfigureAwait(false);
            }

            // Determine the rate limit key (user or IP)
            string? rateLimitKey = GetRateLimitKey(context);
            // Requests with neither an authenticated name nor a client address pass without any
            // limit.
            if (string.IsNullOrEmpty(rateLimitKey))
            {
                // Cannot determine rate limit key, skip rate limiting
                return await next().ConfigureAwait(false);
            }

            // Check rate limit and record the request in one step
            RateLimitResult limitResult;
            lock (_rateLimitLock)
            {
                limitResult = CheckRateLimit(rateLimitKey);
                if (limitResult.Allowed)
                {
                    RecordRequest(rateLimitKey);
                }
            }

            if (!limitResult.Allowed)
            {
                // Rate limit exceeded
                context.ResponseStatusCode = 429; // Too Many Requests
                // Retry-After is given in whole seconds, the same value shown in the error text.
                context.Response.Headers.Add("Retry-After", limitResult.RetryAfterSeconds.ToString());

                ApiResponse<object> errorResponse = new ApiResponse<object>
                {
                    Success = false,
                    Error = $"Rate limit exceeded. Maximum {limitResult.LimitDescription}. Please try again after {limitResult.RetryAfterSeconds} seconds."
                };

                context.ResponseContent = RestApiJsonSerializer.Serialize(errorResponse);
                context.IsHandled = true;
                RestApiLogger.LogWarning($"Rate limit exceeded for {rateLimitKey}: {limitResult.LimitDescription}");
                // Returning false stops the chain; IsHandled and the 429 status tell the caller
                // the response body is already set.
                return false;
            }

            // Continue to next middleware
            return await next().ConfigureAwait(false);
        }

        /// <summary>
        /// True only for numeric loopback clients (127.0.0.0/8, ::1). Used to skip API throttling for
        /// local integration tests and same-machine automation.
        /// </summary>
        private static bool IsLoopbackClientIp(string? clientIp)
        {
            if (string.IsNullOrWhiteSpace(clientIp))
            {
                return false;
            }

            if (clientIp == "127.0.0.1" || clientIp == "::1")
            {
                return true;
            }

            // Any 127.x.x.x address is loopback, not only 127.0.0.1. Host names such as localhost
            // never match because only numeric literals are compared.
            if (clientIp.StartsWith("127.", StringComparison.Ordinal))
            {
                return true;
            }

            // IPv4-mapped IPv6 form, which a dual-stack listener can report for local IPv4
            // clients.
            if (string.Equals(clientIp, "::ffff:127.0.0.1", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private string? GetRateLimitKey(RequestContext context)
        {
            // Prefer user-based limiting if authenticated
            if (_limitByUser && context.User != null && context.User.Identity != null &&
                context.User.Identity.IsAuthenticated)
            {
                string? username = context.User.Identity.Name;
                if (!string.IsNullOrEmpty(username))
                {
                    // The prefix keeps user keys and address keys apart, so a user name that looks
                    // like an address never shares a counter with that address.
                    return $"user:{username}";
                }
            }

            // Fall back to IP-based limiting
            if (_limitByIp && !string.IsNullOrEmpty(context.ClientIp))
            {
                return $"ip:{context.ClientIp}";
            }

            // If user limiting is disabled but we have an IP, use it
            if (!string.IsNullOrEmpty(context.ClientIp))
            {
                return $"ip:{context.ClientIp}";
            }

            return null;
        }

        private RateLimitResult CheckRateLimit(string key)
        {
            // A key with no tracker has never been recorded, or was removed by cleanup, so it
            // starts from zero.
            if (!_rateLimitTrackers.TryGetValue(key, out RateLimitTracker? tracker))
            {
                // No tracker means no requests yet
                return new RateLimitResult { Allowed = true };
            }

            DateTime now = DateTime.UtcNow;

            // Check per-minute limit
            if (_maxRequestsPerMinute > 0)
            {
                (int minuteCount, DateTime? minuteOldest) = tracker.GetWindowInfo(now.AddMinutes(-1), now);
                // Blocks once the count reaches the limit: with 120 per minute, the 121st request
                // inside a rolling minute is refused, because a request is recorded only after it
                // is allowed.
                if (minuteCount >= _maxRequestsPerMinute)
                {
                    // Calculate retry-after based on oldest request in window
                    if (minuteOldest.HasValue)
                    {
                        // Retry time is when the oldest request in the window leaves it. Example:
                        // oldest at 12:00:10.4, now 12:00:50.0, giving 20.4 s, rounded up to 21.
                        TimeSpan timeUntilReset = minuteOldest.Value.AddMinutes(1) - now;
                        int retryAfter = (int)Math.Ceiling(timeUntilReset.TotalSeconds);
                        return new RateLimitResult
                        {
                            Allowed = false,
                            LimitDescription = $"{_maxRequestsPerMinute} requests per minute",
                            RetryAfterSeconds = Math.Max(1, retryAfter)
                        };
                    }
                }
            }

            // Check per-hour limit
            if (_maxRequestsPerHour > 0)
            {
                (int hourCount, DateTime? hourOldest) = tracker.GetWindowInfo(now.AddHours(-1), now);
                if (hourCount >= _maxRequestsPerHour)
                {
                    // Calculate retry-after based on oldest request in window
                    if (hourOldest.HasValue)
                    {
                        TimeSpan timeUntilReset = hourOldest.Value.AddHours(1) - now;
                        int retryAfter = (int)Math.Ceiling(timeUntilReset.TotalSeconds);
                        return new RateLimitResult
                        {
                            Allowed = false,
                            LimitDescription = $"{_maxRequestsPerHour} requests per hour",
                            RetryAfterSeconds = Math.Max(1, retryAfter)
                        };
                    }
                }
            }

            return new RateLimitResult { Allowed = true };
        }

        private void RecordRequest(string key)
        {
            // The tracker is created on the first allowed request, not during the check, so
            // refused requests never add entries or extend a key's life.
            RateLimitTracker tracker = _rateLimitTrackers.GetOrAdd(key, _ => new RateLimitTracker());
            tracker.RecordRequest(DateTime.UtcNow);
        }

        private void CleanupOldTrackers(object? state)
        {
            DateTime now = DateTime.UtcNow;
            // Two hours is longer than the one-hour window, so a removed tracker could not have
            // affected any limit decision.
            DateTime cutoff = now.AddHours(-TrackerExpirationHours);

            // The matching keys are collected first and removed afterwards. A key that receives a
            // request between these steps can still be removed, and its count then starts again.
            List<string> keysToRemove = _rateLimitTrackers
                .Where(kvp => kvp.Value.LastRequestTime < cutoff)
                .Select(kvp => kvp.Key)
                .ToList();

            int removedCount = 0;
            foreach (string? key in keysToRemove)
            {
                if (_rateLimitTrackers.TryRemove(key, out _))
                {
                    removedCount++;
                }
            }

            if (removedCount > 0)
            {
                RestApiLogger.LogDebug($"Cleaned up {removedCount} old rate limit trackers");
            }
        }

        public void Dispose()
        {
            _cleanupTimer?.Dispose();
        }

        /// <summary>
        /// Tracks request rates for a specific key.
        /// </summary>
        private class RateLimitTracker
        {
            private readonly List<DateTime> _requests = new List<DateTime>();
            private readonly object _lockObject = new object();
            /// <summary>
            /// Starts at creation time, so a new tracker is not treated as idle by cleanup before
            /// its first request is recorded.
            /// </summary>
            private DateTime _lastRequestTime = DateTime.UtcNow;

            // Maximum number of tracked requests per key to prevent memory exhaustion.
            // With a max per-minute limit of 120, 15,000 entries represents >2 hours of "normal" usage,
            // which is more than enough to catch window calculations while preventing runaway memory.
            // 15,000 * 8 bytes (DateTime) = ~120 KB. This is perfectly safe for a single key.
            private const int MaxTrackedRequests = 15000; 

            public DateTime LastRequestTime
            {
                get
                {
                    // Read under the same lock that RecordRequest writes under, because cleanup
                    // reads it from the timer thread.
                    lock (_lockObject)
                    {
                        return _lastRequestTime;
                    }
                }
            }

            public void RecordRequest(DateTime requestTime)
            {
                lock (_lockObject)
                {
                    // Safety measure: Cap the size of the list to prevent memory exhaustion DDoS
                    if (_requests.Count >= MaxTrackedRequests)
                    {
                        // Remove oldest 25% when exceeding the cap (preserves recent data, clears garbage)
                        int toRemove = (int)(MaxTrackedRequests * 0.25); 
                        _requests.RemoveRange(0, toRemove);
                        
                        // Log the capping event so operators know the memory protection kicked in
                        RestApiLogger.LogWarning($"Rate limit tracker exceeded maximum tracked requests ({MaxTrackedRequests}), removed {toRemove} oldest entries");
                    }

                    _requests.Add(requestTime);
                    _lastRequestTime = requestTime;
                }
            }

            /// <summary>
            /// Gets both the request count and the oldest request within a time window in a single atomic operation.
            /// This ensures consistency between the count and timing information.
            /// </summary>
            /// <param name="windowStart">Start of the time window</param>
            /// <param name="windowEnd">End of the time window (typically now)</param>
            /// <returns>Tuple containing (count, oldestRequest) where oldestRequest is null if count is 0</returns>
            public (int Count, DateTime? OldestRequest) GetWindowInfo(DateTime windowStart, DateTime windowEnd)
            {
                lock (_lockObject)
                {
                    // Remove requests older than the longest window (one hour)
                    _requests.RemoveAll(r => r < windowEnd.AddHours(-1));

                    // Get requests in the window
                    List<DateTime> requestsInWindow = _requests.Where(r => r >= windowStart && r <= windowEnd).ToList();

                    if (requestsInWindow.Count == 0)
                    {
                        return (0, null);
                    }

                    DateTime oldest = requestsInWindow.Min();
                    return (requestsInWindow.Count, oldest);
                }
            }

            /// <summary>
            /// Gets the number of requests within a time window.
            /// </summary>
            /// <param name="windowStart">Start of the time window</param>
            /// <param name="windowEnd">End of the time window (typically now)</param>
            /// <returns>Number of requests in the window</returns>
            public int GetRequestCountInWindow(DateTime windowStart, DateTime windowEnd)
            {
                return GetWindowInfo(windowStart, windowEnd).Count;
            }

            /// <summary>
            /// Gets the oldest request time within a time window.
            /// </summary>
            /// <param name="windowStart">Start of the time window</param>
            /// <param name="windowEnd">End of the time window (typically now)</param>
            /// <returns>Oldest request time in the window, or null if no requests in window</returns>
            public DateTime? GetOldestRequestInWindow(DateTime windowStart, DateTime windowEnd)
            {
                return GetWindowInfo(windowStart, windowEnd).OldestRequest;
            }

            public void CleanupOldRequests(DateTime cutoff)
            {
                lock (_lockObject)
                {
                    _requests.RemoveAll(r => r < cutoff);
                }
            }
        }

        /// <summary>
        /// Result of a rate limit check.
        /// </summary>
        private class RateLimitResult
        {
            public bool Allowed { get; set; }
            public string? LimitDescription { get; set; }
            public int RetryAfterSeconds { get; set; }
        }
    }
}
