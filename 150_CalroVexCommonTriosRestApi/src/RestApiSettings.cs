using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// TRIOS-wide settings for RestApi: listen port and API users.
    /// </summary>
    public class RestApiSettings : IApplicationPropertiesEdit, IDeepCopyableFrom
    {
        #region Private Fields

        /// <summary>
        /// Generates a cryptographically secure random secret key
        /// </summary>
        /// <param name="length">Length of the key in bytes (default 32 = 256 bits)</param>
        /// <returns>Base64-encoded secret key</returns>
        public static string GenerateSecureSecretKey(int length = 32)
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                byte[] keyBytes = new byte[length];
                rng.GetBytes(keyBytes);
                return Convert.ToBase64String(keyBytes);
            }
        }

        /// <summary>
        /// Generates a deterministic default secret key based on machine and user name
        /// This key is stable across uninstalls and installs, ensuring tokens remain valid
        /// </summary>
        /// <returns>Secret key</returns>
        public static string GenerateDefaultSecretKey()
        {
            // Create a stable seed from machine name and username (stable across uninstalls)
            string machineName = Environment.MachineName;
            string userName = Environment.UserName;
            
            // Create a deterministic source combining machine and user identity
            string source = machineName + "-" + userName + "-TRIOS-REST-API-Secret-Key-2024";
            
            // Ensure source is long enough (32+ characters)
            while (source.Length < 32)
            {
                source += Guid.NewGuid().ToString("N"); // Add random hex characters if needed
            }
            
            // Use the source directly as the key (it's already 32+ characters)
            // Truncate to 64 characters if too long (for practical token signing)
            return source.Substring(0, Math.Min(source.Length, 64));
        }

        /// <summary>
        /// Checks if a secret key is the default system-generated key
        /// </summary>
        /// <param name="secretKey">Secret key to check</param>
        /// <returns>True if this appears to be the default key</returns>
        public static bool IsDefaultSecretKey(string secretKey)
        {
            if (string.IsNullOrWhiteSpace(secretKey))
                return true;
                
            string machineName = Environment.MachineName;
            string userName = Environment.UserName;
            string defaultPattern = machineName + "-" + userName + "-TRIOS-REST-API-Secret-Key";
            
            // Check if the key contains our default pattern
            return secretKey.IndexOf(defaultPattern, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // Preference keys
        private const string SettingKeyAllowRemote = "RestApiAllowRemote";
        private const string SettingKeyAllowedIps = "RestApiAllowedIps";
        private const string SettingKeyPort = "RestApiPort";
        private const string SettingKeyEnabled = "RestApiEnabled";
        private const string SettingKeyJwtEnabled = "RestApiJwtEnabled";
        private const string SettingKeyJwtSecret = "RestApiJwtSecret";
        private const string SettingKeyJwtExpiration = "RestApiJwtExpiration";
        private const string SettingKeyRateLimitEnabled = "RestApiRateLimitEnabled";
        private const string SettingKeyRateLimitPerMinute = "RestApiRateLimitPerMinute";
        private const string SettingKeyRateLimitPerHour = "RestApiRateLimitPerHour";
        private const string SettingKeyRateLimitByUser = "RestApiRateLimitByUser";
        private const string SettingKeyRateLimitByIp = "RestApiRateLimitByIp";
        private const string SettingKeyMaxRequestSize = "RestApiMaxRequestSize";

        // Encryption key and IV
        private static readonly byte[] _encryptionKey = new byte[16];
        private static readonly byte[] _encryptionIV = new byte[16];
        private const string SettingsFileMutexName = "CalroVex TRIOS REST API Settings";
        public const int DefaultPort = 8080;
        public const int DefaultJsonExportTimeoutSeconds = 300; // 5 minutes

        /// <summary>
        /// Gets the path to the encrypted settings file
        /// </summary>
        private static string GetSettingsFilePath()
        {
            const string FolderName = "CalroVex";
            const string SubFolderName = "TRIOS";
            const string FileName = "ILULRA.CSIO";
            
            string settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), FolderName, SubFolderName);
            
            if (!Directory.Exists(settingsFolder))
            {
                try
                {
                    Directory.CreateDirectory(settingsFolder);
                }
                catch
                {
                    // Fall back to user's AppData if we cannot create in ProgramData (no elevation)
                    settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FolderName, SubFolderName);
                    if (!Directory.Exists(settingsFolder))
                    {
                        Directory.CreateDirectory(settingsFolder);
                    }
                }
            }
            
            return Path.Combine(settingsFolder, FileName);
        }
        #endregion

        #region Public Properties
        public bool Enabled { get; set; }

        /// <summary>
        /// Listen port for the TRIOS REST API HTTP listener (process-wide).
        /// </summary>
        public int Port { get; set; } = DefaultPort;
        public bool AllowRemoteConnections { get; set; } = false;
        public List<string> AllowedIpAddresses { get; set; } = new List<string>();
        /// <summary>
        /// When true, all API requests must include a valid JWT Bearer token in the Authorization header.
        /// </summary>
        public bool JwtEnabled { get; set; } = false;
        public string JwtSecretKey { get; set; } = GenerateDefaultSecretKey();
        public int JwtExpirationHours { get; set; } = 1;
        public bool JwtExpirationNeverExpires { get; set; } = false;
        public int JwtExpirationMinutes
        {
            get => JwtExpirationNeverExpires ? 0 : JwtExpirationHours * 60;
            set
            {
                if (value == 0)
                {
                    JwtExpirationNeverExpires = true;
                    JwtExpirationHours = 1;
                }
                else
                {
                    JwtExpirationNeverExpires = false;
                    JwtExpirationHours = (int)Math.Ceiling(value / 60.0);
                }
            }
        }
        public List<ApiUser> ApiUsers { get; set; } = new List<ApiUser>();
        public bool RateLimitEnabled { get; set; } = true;
        public int RateLimitPerMinute { get; set; } = 120;
        public int RateLimitPerHour { get; set; } = 7200;
        public bool RateLimitByUser { get; set; } = true;
        public bool RateLimitByIp { get; set; } = true;
        public int MaxRequestSizeBytes { get; set; } = 10 * 1024 * 1024; // 10 MB

        // Security settings for JSON file export operations
        /// <summary>
        /// Allowed root directories for export file paths (whitelist).
        /// If empty, all paths are allowed (subject to filesystem permissions).
        /// Each path must be an absolute path. Subdirectories are automatically allowed.
        /// </summary>
        public List<string> JsonExportAllowedPathRoots { get; set; } = new List<string>(); // Empty = allow all

        /// <summary>
        /// Timeout in seconds for export operations. Must be between 30 and 3600 seconds.
        /// Default is 300 seconds (5 minutes).
        /// </summary>
        public int JsonExportTimeoutSeconds { get; set; } = DefaultJsonExportTimeoutSeconds;
        #endregion

        #region IPreferences Implementation
        /// <summary>
        /// Get preference value by name (for IPreferences compatibility)
        /// </summary>
        public object GetPreferenceValue(string valueName)
        {
            switch (valueName)
            {
                case SettingKeyEnabled:
                    return Enabled;
                case SettingKeyPort:
                    return Port;
                case SettingKeyAllowRemote:
                    return AllowRemoteConnections;
                case SettingKeyAllowedIps:
                    return string.Join(";", AllowedIpAddresses);
                case SettingKeyJwtEnabled:
                    return JwtEnabled;
                case SettingKeyJwtSecret:
                    return JwtSecretKey;
                case SettingKeyJwtExpiration:
                    return JwtExpirationMinutes;
                case SettingKeyRateLimitEnabled:
                    return RateLimitEnabled;
                case SettingKeyRateLimitPerMinute:
                    return RateLimitPerMinute;
                case SettingKeyRateLimitPerHour:
                    return RateLimitPerHour;
                case SettingKeyRateLimitByUser:
                    return RateLimitByUser;
                case SettingKeyRateLimitByIp:
                    return RateLimitByIp;
                case SettingKeyMaxRequestSize:
                    return MaxRequestSizeBytes;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Set preference value by name (for IPreferences compatibility)
        /// </summary>
        public void SetPreferenceValue(string valueName, object value)
        {
            switch (valueName)
            {
                case SettingKeyEnabled:
                    Enabled = value is bool b ? b : true;
                    break;
                case SettingKeyPort:
                    Port = value is int p ? p : DefaultPort;
                    break;
                case SettingKeyAllowRemote:
                    AllowRemoteConnections = value is bool ar ? ar : false;
                    break;
                case SettingKeyAllowedIps:
                    if (value is string ips)
                    {
                        AllowedIpAddresses = string.IsNullOrEmpty(ips) 
                            ? new List<string>() 
                            : ips.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                    break;
                case SettingKeyJwtEnabled:
                    JwtEnabled = value is bool jwtEn ? jwtEn : false;
                    break;
                case SettingKeyJwtSecret:
                    JwtSecretKey = value is string secret ? secret : GenerateDefaultSecretKey();
                    break;
                case SettingKeyJwtExpiration:
                    JwtExpirationMinutes = value is int expMin ? expMin : 60;
                    break;
                case SettingKeyRateLimitEnabled:
                    RateLimitEnabled = value is bool rlEn ? rlEn : true;
                    break;
                case SettingKeyRateLimitPerMinute:
                    RateLimitPerMinute = value is int perMin ? perMin : 120;
                    break;
                case SettingKeyRateLimitPerHour:
                    RateLimitPerHour = value is int perHour ? perHour : 7200;
                    break;
                case SettingKeyRateLimitByUser:
                    RateLimitByUser = value is bool byUser ? byUser : true;
                    break;
                case SettingKeyRateLimitByIp:
                    RateLimitByIp = value is bool byIp ? byIp : true;
                    break;
                case SettingKeyMaxRequestSize:
                    MaxRequestSizeBytes = value is int maxSize ? maxSize : 10 * 1024 * 1024;
                    break;
            }
        }
        #endregion

        #region IApplicationPropertiesEdit Implementation
        /// <summary>
        /// Display name for TRIOS application properties UI (IApplicationPropertiesEdit).
        /// </summary>
        public string ObjectName
        {
            get
            {
                return "REST API Settings";
            }
        }

        /// <summary>
        /// Create a new deep copy (IDeepCopy).
        /// </summary>
        public object Clone()
        {
            RestApiSettings copy = new RestApiSettings();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Reset all settings to their default values.
        /// </summary>
        public void ResetToDefaults()
        {
            Enabled = false;
            Port = RestApiSettings.DefaultPort;
            AllowRemoteConnections = false;
            AllowedIpAddresses = new List<string>();
            JwtEnabled = false;
            JwtSecretKey = RestApiSettings.GenerateDefaultSecretKey(); // Generate default key for reset
            JwtExpirationHours = 1;
            JwtExpirationNeverExpires = false;
            ApiUsers = new List<ApiUser>();
            RateLimitEnabled = true;
            RateLimitPerMinute = 120;
            RateLimitPerHour = 7200;
            RateLimitByUser = true;
            RateLimitByIp = true;
            MaxRequestSizeBytes = 10 * 1024 * 1024; // 10 MB
            JsonExportAllowedPathRoots = new List<string>();
            JsonExportTimeoutSeconds = DefaultJsonExportTimeoutSeconds;
        }

        /// <summary>
        /// Apply settings from another object (IDeepCopy/IPropertiesEdit).
        /// </summary>
        public void ApplySettings(object source, SaveProperties doSave)
        {
            RestApiSettings src = source as RestApiSettings;
            if (src != null)
            {
                CopyFrom(src);
                if (doSave == SaveProperties.Yes)
                {
                    Save(MainApp.App.Prefs);
                }
            }
        }
        #endregion

        #region Load / store (encrypted file only)

        /// <summary>
        /// Load settings from encrypted file only (IApplicationPropertiesEdit). No preferences fallback.
        /// </summary>
        public void Load(IPreferences preferences)
        {
            // Load from encrypted file only; start with defaults if file doesn't exist
            LoadFromEncryptedFile();
        }

        private bool LoadFromEncryptedFile()
        {
            try
            {
                string filePath = RestApiSettings.GetSettingsFilePath();
                if (!File.Exists(filePath))
                    return false;
                using (var fileMutex = new Mutex(false, SettingsFileMutexName))
                {
                    bool lockAcquired = fileMutex.WaitOne(TimeSpan.FromSeconds(10), false);
                    if (!lockAcquired)
                    {
                        RestApiLogger.LogWarning("Timed out waiting for settings file mutex during load");
                        return false;
                    }
                    try
                    {
                        byte[] encryptedData = File.ReadAllBytes(filePath);
                        string decryptedJson = SimpleStringEncryption.Decrypt(encryptedData, _encryptionKey, _encryptionIV);
                        RestApiSettings loaded = Newtonsoft.Json.JsonConvert.DeserializeObject<RestApiSettings>(decryptedJson);
                        if (loaded != null)
                        {
                            RestApiSettings.ValidateSettings(loaded);
                            CopyFrom(loaded);
                            return true;
                        }
                    }
                    finally
                    {
                        fileMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to load REST API settings from encrypted file", ex);
            }
            return false;
        }

        /// <summary>
        /// Save settings to encrypted file only (IApplicationPropertiesEdit).
        /// </summary>
        public void Save(IPreferences preferences)
        {
            SaveToEncryptedFile();
        }
        
        private void SaveToEncryptedFile()
        {
            try
            {
                string filePath = RestApiSettings.GetSettingsFilePath();
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
                byte[] encryptedData = SimpleStringEncryption.Encrypt(json, _encryptionKey, _encryptionIV);
                using (var fileMutex = new Mutex(false, SettingsFileMutexName))
                {
                    bool lockAcquired = fileMutex.WaitOne(TimeSpan.FromSeconds(10), false);
                    if (!lockAcquired)
                    {
                        RestApiLogger.LogError("Timed out waiting for settings file mutex during save");
                        return;
                    }
                    try
                    {
                        if (File.Exists(filePath))
                        {
                            FileInfo fi = new FileInfo(filePath);
                            fi.Attributes = FileAttributes.Normal;
                        }
                        File.WriteAllBytes(filePath, encryptedData);
                        try { new FileInfo(filePath).Attributes = FileAttributes.Hidden; } catch { }
                    }
                    finally
                    {
                        fileMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                RestApiLogger.LogError("Failed to save REST API settings to encrypted file", ex);
            }
        }
        #endregion

        #region IDeepCopy Implementation
        /// <summary>
        /// Copy from another object (IDeepCopy)
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o is RestApiSettings s)
            {
                Enabled = s.Enabled;
                Port = s.Port;
                AllowRemoteConnections = s.AllowRemoteConnections;
                AllowedIpAddresses = new List<string>(s.AllowedIpAddresses);
                JwtEnabled = s.JwtEnabled;
                JwtSecretKey = s.JwtSecretKey;
                JwtExpirationHours = s.JwtExpirationHours;
                JwtExpirationNeverExpires = s.JwtExpirationNeverExpires;
                RateLimitEnabled = s.RateLimitEnabled;
                RateLimitPerMinute = s.RateLimitPerMinute;
                RateLimitPerHour = s.RateLimitPerHour;
                RateLimitByUser = s.RateLimitByUser;
                RateLimitByIp = s.RateLimitByIp;
                MaxRequestSizeBytes = s.MaxRequestSizeBytes;
                JsonExportAllowedPathRoots = new List<string>(s.JsonExportAllowedPathRoots ?? new List<string>());
                JsonExportTimeoutSeconds = s.JsonExportTimeoutSeconds;
                ApiUsers = s.ApiUsers?.Select(u => new ApiUser { 
                    Username = u.Username,
                    Enabled = u.Enabled,
                    PasswordHash = u.PasswordHash,
                    Salt = u.Salt
                }).ToList() ?? new List<ApiUser>();
                
                // Validate settings after copying to prevent invalid port or other dangerous values
                ValidateSettings(this);
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Validates and sanitizes settings to prevent security vulnerabilities
        /// </summary>
        private static void ValidateSettings(RestApiSettings settings)
        {
            if (settings == null)
                return;

            // Validate port range
            if (settings.Port < 1 || settings.Port > 65535)
            {
                RestApiLogger.LogWarning($"Invalid port value {settings.Port}, resetting to default {DefaultPort}");
                settings.Port = DefaultPort;
            }

            // Validate rate limits are non-negative
            if (settings.RateLimitPerMinute < 0)
            {
                RestApiLogger.LogWarning($"Invalid RateLimitPerMinute value {settings.RateLimitPerMinute}, resetting to default 120");
                settings.RateLimitPerMinute = 120;
            }
            if (settings.RateLimitPerHour < 0)
            {
                RestApiLogger.LogWarning($"Invalid RateLimitPerHour value {settings.RateLimitPerHour}, resetting to default 7200");
                settings.RateLimitPerHour = 7200;
            }

            if (settings.JwtEnabled)
            {
                RestApiLogger.LogWarning("JWT authentication is not available yet; forcing JwtEnabled to false");
                settings.JwtEnabled = false;
            }

            // Validate JWT expiration hours must be non-negative
            if (settings.JwtExpirationHours < 0)
            {
                RestApiLogger.LogWarning($"Invalid JwtExpirationHours value {settings.JwtExpirationHours}, resetting to default 1");
                settings.JwtExpirationHours = 1;
                settings.JwtExpirationNeverExpires = false;
            }

            // Validate JWT secret key when JWT is enabled
            if (settings.JwtEnabled && !string.IsNullOrWhiteSpace(settings.JwtSecretKey))
            {
                // Ensure secret key is at least 16 characters (minimum for security)
                if (settings.JwtSecretKey.Length < 16)
                {
                    RestApiLogger.LogWarning($"JWT secret key is too short (minimum 16 characters), generating secure key");
                    settings.JwtSecretKey = GenerateSecureSecretKey(32);
                }
            }

            // Validate request size limit
            if (settings.MaxRequestSizeBytes < 0)
            {
                RestApiLogger.LogWarning($"Invalid MaxRequestSizeBytes value {settings.MaxRequestSizeBytes}, resetting to default 10 MB");
                settings.MaxRequestSizeBytes = 10 * 1024 * 1024;
            }

            // Validate JSON export timeout (must be between 30 and 3600 seconds)
            if (settings.JsonExportTimeoutSeconds < 30 || settings.JsonExportTimeoutSeconds > 3600)
            {
                RestApiLogger.LogWarning($"Invalid JsonExportTimeoutSeconds value {settings.JsonExportTimeoutSeconds}, resetting to default {DefaultJsonExportTimeoutSeconds}");
                settings.JsonExportTimeoutSeconds = DefaultJsonExportTimeoutSeconds;
            }
        }
        #endregion
    }
}
