using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace CalroVex.Common.TriosRestApi.Services
{
    /// <summary>
    /// Service for JWT token generation and validation
    /// </summary>
    internal class JwtAuthenticationService
    {
        private readonly string _secretKey;
        private readonly int _tokenExpirationMinutes;
        private readonly bool _neverExpires;
        private readonly SymmetricSecurityKey _signingKey;
        private readonly SigningCredentials _signingCredentials;
        private string _audience; // Mutable: changes when instrument IP changes
        private readonly object _audienceLock = new object();

        /// <summary>
        /// Initializes a new instance of the JwtAuthenticationService class
        /// </summary>
        /// <param name="secretKey">Secret key for signing tokens (minimum 32 characters recommended)</param>
        /// <param name="tokenExpirationMinutes">Token expiration time in minutes (0 = never expires)</param>
        /// <param name="audience">JWT audience (typically instrument IP or identifier)</param>
        public JwtAuthenticationService(string secretKey, int tokenExpirationMinutes = 60, string audience = null)
        {
            // A key under 16 characters is replaced by the Base64 of its SHA-256 hash, a
            // 44-character string; longer keys are used as given. Changing this rule invalidates
            // every token already issued.
            if (string.IsNullOrWhiteSpace(secretKey))
                throw new ArgumentException("Secret key cannot be null or empty", nameof(secretKey));
            
            // If the secret key is shorter than 16 characters, hash it to create a longer key
            // This maintains compatibility while still providing security
            string processedKey;
            if (secretKey.Length < 16)
            {
                // For very short keys, use SHA256 hash to create a proper length key
                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                {
                    byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(secretKey));
                    processedKey = Convert.ToBase64String(hashBytes);
                }
            }
            else
            {
                processedKey = secretKey;
            }
            
            _secretKey = processedKey;
            _tokenExpirationMinutes = tokenExpirationMinutes;
            // Zero means tokens carry no exp claim and lifetime is not validated; negative values
            // are not special-cased and produce tokens already expired.
            _neverExpires = tokenExpirationMinutes == 0;
            
            // Create signing key from processed secret key
            _signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_secretKey));
            _signingCredentials = new SigningCredentials(_signingKey, SecurityAlgorithms.HmacSha256);
            
            // Audience defaults to "TRIOS" but can be set to instrument IP or identifier
            _audience = string.IsNullOrWhiteSpace(audience) ? "TRIOS" : audience;
        }

        /// <summary>
        /// Updates the audience for JWT tokens (e.g., when instrument IP changes)
        /// </summary>
        internal void UpdateAudience(string audience)
        {
            // Changing the audience makes every token issued under the old audience fail
            // validation.
            lock (_audienceLock)
            {
                _audience = string.IsNullOrWhiteSpace(audience) ? "TRIOS" : audience;
            }
        }

        /// <summary>
        /// Gets the current audience value (thread-safe)
        /// </summary>
        private string GetAudience()
        {
            lock (_audienceLock)
            {
                return _audience;
            }
        }

        /// <summary>
        /// Generates a JWT token for the specified username
        /// </summary>
        /// <param name="username">Username for the token</param>
        /// <returns>JWT token string</returns>
        public string GenerateToken(string username)
        {
            var claims = new[]
            {
                // Standard claim for username (used by Identity.Name)
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", username),
                // Also include standard claim for compatibility
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", username),
                // Keep "sub" for backward compatibility with old tokens
                new Claim("sub", username),
                // JWT ID
                new Claim("jti", Guid.NewGuid().ToString()),
                // Issued at (Unix timestamp, not DateTime)
                new Claim("iat", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), "http://www.w3.org/2001/XMLSchema#integer64")
            };

            // Only include expiration if token expiration is enabled (not never expires)
            DateTime? expires = _neverExpires ? (DateTime?)null : DateTime.UtcNow.AddMinutes(_tokenExpirationMinutes);

            // Issuer is fixed and must match ValidIssuer in ValidateToken.
            var token = new JwtSecurityToken(
                issuer: "TRIOS",
                audience: GetAudience(),
                claims: claims,
                notBefore: null, // Don't set notBefore to avoid conflicts with expires
                expires: expires,
                signingCredentials: _signingCredentials
            );

            var tokenHandler = new JwtSecurityTokenHandler();
            return tokenHandler.WriteToken(token);
        }

        /// <summary>
        /// Validates a JWT token and returns the username if valid
        /// </summary>
        /// <param name="token">JWT token string</param>
        /// <returns>ClaimsPrincipal if valid, null otherwise</returns>
        public ClaimsPrincipal ValidateToken(string token)
        {
            try
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                var validationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = _signingKey,
                    ValidateIssuer = true,
                    ValidIssuer = "TRIOS",
                    ValidateAudience = true,
                    ValidAudience = GetAudience(),
                    ValidateLifetime = !_neverExpires, // Only validate lifetime if expiration is enabled
                    ClockSkew = TimeSpan.FromMinutes(5) // Allow 5 minutes clock skew
                };

                var principal = tokenHandler.ValidateToken(token, validationParameters, out SecurityToken validatedToken);
                return principal;
            }
            catch (SecurityTokenException ex)
            {
                // Check exception type to provide more specific error information
                string exceptionTypeName = ex.GetType().Name;
                // Log level is chosen by matching the exception type name; an expired token is
                // routine and logged only at debug level.
                if (exceptionTypeName.Contains("Expired"))
                {
                    RestApiLogger.LogDebug("JWT token expired: " + ex.Message);
                }
                else if (exceptionTypeName.Contains("Signature") || exceptionTypeName.Contains("Invalid"))
                {
                    RestApiLogger.LogWarning("JWT token validation failed (" + exceptionTypeName + "): " + ex.Message);
                }
                else
                {
                    RestApiLogger.LogWarning("JWT token validation failed: " + exceptionTypeName + " - " + ex.Message);
                }
                // Every failure returns null, so callers cannot tell an expired token from a
                // forged one.
                return null;
            }
            catch (Exception ex)
            {
                RestApiLogger.LogError("Unexpected error validating JWT token", ex);
                return null;
            }
        }

        /// <summary>
        /// Extracts username from claims principal
        /// </summary>
        /// <param name="principal">Claims principal</param>
        /// <returns>Username or null</returns>
        public static string GetUsername(ClaimsPrincipal principal)
        {
            if (principal == null)
                return null;
            
            // Use Identity.Name if available (set from standard claims)
            if (principal.Identity?.Name != null)
                return principal.Identity.Name;
            
            // Fallback to standard claim
            var nameClaim = principal.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name");
            return nameClaim?.Value;
        }

        /// <summary>
        /// Gets the token expiration time in seconds
        /// </summary>
        /// <returns>Token expiration time in seconds, or 0 if token never expires</returns>
        public int GetTokenExpirationSeconds()
        {
            // For example, 60 minutes gives 3600 seconds.
            return _neverExpires ? 0 : _tokenExpirationMinutes * 60;
        }

        /// <summary>
        /// Generates an audience identifier from an instrument IP address
        /// </summary>
        /// <param name="instrumentIp">Instrument IP address</param>
        /// <returns>Audience identifier (e.g., "TRIOS-192-168-1-100")</returns>
        public static string GenerateAudienceFromInstrumentIp(string instrumentIp)
        {
            if (string.IsNullOrWhiteSpace(instrumentIp))
                return "TRIOS";
            
            // Handle "offline" special case
            if (instrumentIp.Equals("offline", StringComparison.OrdinalIgnoreCase))
                return "TRIOS-offline";
            
            // Replace dots with dashes for a valid audience identifier
            string safeIp = instrumentIp.Replace(".", "-");
            return $"TRIOS-{safeIp}";
        }
    }
}
