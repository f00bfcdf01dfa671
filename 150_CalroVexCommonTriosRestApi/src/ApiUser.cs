using System;
using System.Security.Cryptography;
using Newtonsoft.Json;
 
namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Single REST API user (login). Salt is internal: generated on first password set and stored in settings.
    /// </summary>
    public class ApiUser
    {
        public string Username { get; set; }
        [JsonProperty("PasswordHash")]
        public string PasswordHash { get; set; }
        [JsonProperty("Salt")]
        public string Salt { get; internal set; }

        /// <summary>
        /// Sets the PasswordHash property.
        /// </summary>
        internal void SetPasswordHash(string passwordHash)
        {
            if (string.IsNullOrEmpty(passwordHash))
                throw new ArgumentException("PasswordHash cannot be null or empty", nameof(passwordHash));
            PasswordHash = passwordHash;
        }

        /// <summary>
        /// Sets the Salt property.
        /// </summary>
        internal void SetSalt(string salt)
        {
            if (string.IsNullOrEmpty(salt))
                throw new ArgumentException("Salt cannot be null or empty", nameof(salt));
            Salt = salt;
        }

        /// <summary>
        /// Generates a new random salt for password hashing.
        /// </summary>
        /// <returns>Base64-encoded salt string</returns>
        public static string GenerateSalt()
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                byte[] saltBytes = new byte[32];
                rng.GetBytes(saltBytes);
                return Convert.ToBase64String(saltBytes);
            }
        }

        private string HashPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("Password cannot be null or empty", nameof(password));

            // Generate salt if it doesn't exist
            if (string.IsNullOrEmpty(Salt))
            {
                SetSalt(GenerateSalt());
            }

            string saltedPassword = password + Salt;
            using (var sha256 = SHA256.Create())
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(saltedPassword);
                return Convert.ToBase64String(sha256.ComputeHash(bytes));
            }
        }

        /// <summary>
        /// Verifies a password against this user's hash and salt.
        /// </summary>
        /// <param name="password">Password to verify</param>
        /// <returns>True if password matches this user's hash and salt</returns>
        public bool VerifyPassword(string password)
        {
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(PasswordHash))
                return false;

            // Backward compatibility: if salt is empty, try old unsalted hash
            if (string.IsNullOrEmpty(Salt))
            {
                // Old format without salt
                using (var sha256 = SHA256.Create())
                {
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(password);
                    string oldHash = Convert.ToBase64String(sha256.ComputeHash(bytes));
                    return oldHash == PasswordHash;
                }
            }

            // New format with salt
            string saltedPassword = password + Salt;
            using (var sha256 = SHA256.Create())
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(saltedPassword);
                string hash = Convert.ToBase64String(sha256.ComputeHash(bytes));
                return hash == PasswordHash;
            }
        }

        public static bool VerifyPassword(string password, string passwordHash, string salt)
        {
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(passwordHash))
                return false;

            if (string.IsNullOrEmpty(salt))
            {
                using (var sha256 = SHA256.Create())
                {
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(password);
                    string oldHash = Convert.ToBase64String(sha256.ComputeHash(bytes));
                    return oldHash == passwordHash;
                }
            }

            var tempUser = new ApiUser { Salt = salt };
            string saltedPassword = tempUser.HashPassword(password);
            return saltedPassword == passwordHash;
        }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Creates a new ApiUser with a salted password hash.
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Plain text password (will be hashed with salt)</param>
        /// <param name="enabled">Whether user is enabled</param>
        /// <returns>New ApiUser with salted password hash</returns>
        public static ApiUser Create(string username, string password, bool enabled = true)
        {
            if (string.IsNullOrWhiteSpace(username))
                throw new ArgumentException("Username cannot be null or empty", nameof(username));
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("Password cannot be null or empty", nameof(password));

            var user = new ApiUser
            {
                Username = username,
                Enabled = enabled
            };

            // Generate salt and hash password
            string hashedPassword = user.HashPassword(password);
            user.SetPasswordHash(hashedPassword);

            return user;
        }

        /// <summary>
        /// Updates the user's password with a new salted hash.
        /// </summary>
        /// <param name="newPassword">New plain text password (will be hashed with a new salt)</param>
        public void UpdatePassword(string newPassword)
        {
            if (string.IsNullOrWhiteSpace(newPassword))
                throw new ArgumentException("Password cannot be null or empty", nameof(newPassword));

            // Regenerate salt for new password
            SetSalt(GenerateSalt());
            string hashedPassword = HashPassword(newPassword);
            SetPasswordHash(hashedPassword);
        }
    }
}
