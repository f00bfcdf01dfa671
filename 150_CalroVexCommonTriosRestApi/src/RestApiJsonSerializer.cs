using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Provides centralized JSON serialization configuration for all TRIOS REST API operations.
    /// This class consolidates all Newtonsoft.Json serialization logic to enable easy configuration changes.
    /// </summary>
    public static class RestApiJsonSerializer
    {
        /// <summary>
        /// Serializes writers of _defaultSettings. Readers only take the lock while the settings
        /// are still null.
        /// </summary>
        private static readonly object _lockObject = new object();
        private static JsonSerializerSettings _defaultSettings;
        /// <summary>
        /// Dictionary keys are left as they are so the normalization below changes only real
        /// property names, and overrideSpecifiedNames has no effect because a raw key is passed in.
        /// </summary>
        private static readonly CamelCaseNamingStrategy DeserializeKeyNaming =
            new CamelCaseNamingStrategy(processDictionaryKeys: false, overrideSpecifiedNames: false,
                processExtensionDataNames: true);

        /// <summary>
        /// Gets the default JSON serializer settings used throughout the REST API.
        /// These settings can be modified globally by calling <see cref="SetDefaultSettings"/>.
        /// </summary>
        public static JsonSerializerSettings DefaultSettings
        {
            get
            {
                var current = _defaultSettings;
                if (current == null)
                {
                    lock (_lockObject)
                    {
                        if (_defaultSettings == null)
                        {
                            _defaultSettings = CreateDefaultSettings();
                        }
                        current = _defaultSettings;
                    }
                }
                // A copy is returned each time, so callers that change it cannot alter the shared
                // instance. Each read therefore costs one allocation.
                return new JsonSerializerSettings(current);
            }
        }

        /// <summary>
        /// Creates the default serialization settings for TRIOS REST API.
        /// </summary>
        /// <returns>A new JsonSerializerSettings instance with standard configuration.</returns>
        public static JsonSerializerSettings CreateDefaultSettings()
        {
            // Every call builds new settings and a new contract resolver, so callers may change
            // the result freely.
            return new JsonSerializerSettings
            {
                // Use camelCase for property names (standard JavaScript/JSON convention)
                ContractResolver = new CamelCasePropertyNamesContractResolver(),

                // Use ISO 8601 format for dates (industry standard)
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,

                // Omit null values to reduce payload size
                NullValueHandling = NullValueHandling.Ignore,

                // Include default values explicitly for clarity
                DefaultValueHandling = DefaultValueHandling.Include,

                // Handle circular references gracefully by ignoring them
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,

                // Formatting: None for production (minimize payload), Indented for debugging
                Formatting = Formatting.None,

                // No custom error handler
                Error = null,

                // Type name handling for polymorphic scenarios - none for API compatibility
                TypeNameHandling = TypeNameHandling.None,

                // Preserve object references handling
                PreserveReferencesHandling = PreserveReferencesHandling.None,

                // Serialize enums as their names
                Converters = new JsonConverter[] { new StringEnumConverter() }
            };
        }

        /// <summary>
        /// Creates the indented serialization settings for debugging and logging purposes.
        /// </summary>
        /// <returns>A new JsonSerializerSettings instance with indented formatting.</returns>
        public static JsonSerializerSettings CreateIndentedSettings()
        {
            var settings = CreateDefaultSettings();
            settings.Formatting = Formatting.Indented;
            return settings;
        }

        /// <summary>
        /// Serializes an object to JSON string using the default settings.
        /// </summary>
        /// <typeparam name="T">The type of object to serialize.</typeparam>
        /// <param name="value">The object to serialize, can be null.</param>
        /// <returns>A JSON string representation of the object, or "null" if value is null.</returns>
        public static string Serialize<T>(T value)
        {
            // A null value short-circuits to the JSON literal "null" without calling the
            // serializer.
            if (value == null)
            {
                return "null";
            }

            return JsonConvert.SerializeObject(value, DefaultSettings);
        }

        /// <summary>
        /// Serializes an object to JSON string with indented formatting for debugging/logging.
        /// </summary>
        /// <typeparam name="T">The type of object to serialize.</typeparam>
        /// <param name="value">The object to serialize.</param>
        /// <returns>An indented JSON string representation of the object.</returns>
        public static string SerializeIndented<T>(T value)
        {
            if (value == null)
            {
                return "null";
            }

            return JsonConvert.SerializeObject(value, CreateIndentedSettings());
        }

        /// <summary>
        /// Deserializes a JSON string to an object of the specified type.
        /// Property names are normalized to camelCase before conversion.
        /// </summary>
        /// <typeparam name="T">The target type to deserialize to.</typeparam>
        /// <param name="json">The JSON string to deserialize.</param>
        /// <returns>A deserialized object of type T.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="json"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="json"/> is empty or contains only whitespace.</exception>
        /// <exception cref="JsonSerializationException">Thrown when the JSON cannot be deserialized to type T.</exception>
        /// <exception cref="JsonReaderException">Thrown when the JSON is malformed.</exception>
        public static T Deserialize<T>(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException(nameof(json));
            }

            if (string.IsNullOrWhiteSpace(json))
            {
                throw new ArgumentException("JSON string cannot be empty or whitespace.", nameof(json));
            }

            // Parsing into a token first lets keys be renamed before binding. Whatever casing the
            // client sends, keys reach the camel-case resolver in camel form.
            var token = JToken.Parse(json);
            NormalizeJsonPropertyNamesToCamelCase(token);

            // Deserialization uses the same shared settings as serialization, including the
            // enum-name converter and ignoring null values.
            return token.ToObject<T>(JsonSerializer.Create(DefaultSettings));
        }

        /// <summary>
        /// Parses a JSON string and normalizes all property names to camelCase, including nested objects and arrays.
        /// </summary>
        /// <param name="json">The JSON string to parse and normalize.</param>
        /// <returns>A normalized JToken with camelCase property names.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="json"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="json"/> is empty or contains only whitespace.</exception>
        /// <exception cref="JsonReaderException">Thrown when the JSON is malformed.</exception>
        /// <remarks>
        /// Use this method when you need adapted JSON manipulation without deserializing to a typed object.
        /// </remarks>
        public static JToken ParseJsonWithNormalizedKeys(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException(nameof(json));
            }

            if (string.IsNullOrWhiteSpace(json))
            {
                throw new ArgumentException("JSON string cannot be empty or whitespace.", nameof(json));
            }

            var token = JToken.Parse(json);
            NormalizeJsonPropertyNamesToCamelCase(token);
            return token;
        }

        /// <summary>
        /// Attempts to deserialize a JSON string to an object of the specified type.
        /// </summary>
        /// <typeparam name="T">The target type to deserialize to.</typeparam>
        /// <param name="json">The JSON string to deserialize.</param>
        /// <param name="value">When this method returns, contains the deserialized value or null/default when deserialization fails.</param>
        /// <returns>True if deserialization succeeded; otherwise, false.</returns>
        public static bool TryDeserialize<T>(string json, out T value)
        {
            value = default;

            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }

            // Only JsonException is caught, so any other exception thrown while converting still
            // reaches the caller.
            try
            {
                var token = JToken.Parse(json);
                NormalizeJsonPropertyNamesToCamelCase(token);
                value = token.ToObject<T>(JsonSerializer.Create(DefaultSettings));
                return true;
            }
            catch (JsonException)
            {
                // Resets the value so a partly built result is never handed back on failure.
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Children are renamed before their parent key, so the whole tree ends up camel-cased.
        /// Arrays are walked, but their items keep their positions.
        /// </summary>
        private static void NormalizeJsonPropertyNamesToCamelCase(JToken token)
        {
            if (token is JObject obj)
            {
                // ToList takes a snapshot because the loop removes and re-adds properties, which
                // would otherwise break enumeration.
                foreach (var prop in obj.Properties().ToList())
                {
                    NormalizeJsonPropertyNamesToCamelCase(prop.Value);

                    var normalized = DeserializeKeyNaming.GetPropertyName(prop.Name, false);
                    if (string.Equals(prop.Name, normalized, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    var child = prop.Value;
                    // A renamed key is added again at the end of the object, so key order changes.
                    // If the camel-case name already exists, the later write replaces that value,
                    // e.g. {"name":1,"Name":2} becomes {"name":2}.
                    prop.Remove();
                    obj[normalized] = child;
                }
            }
            else if (token is JArray arr)
            {
                foreach (var child in arr)
                {
                    NormalizeJsonPropertyNamesToCamelCase(child);
                }
            }
        }

        /// <summary>
        /// Sets custom default serialization settings for the entire REST API.
        /// This allows experimental adaptations or per-server customizations.
        /// </summary>
        /// <param name="settings">The new default settings to use.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="settings"/> is null.</exception>
        public static void SetDefaultSettings(JsonSerializerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            lock (_lockObject)
            {
                // The instance is stored as it is, with no copy. Changes the caller makes later
                // still show up, but DefaultSettings readers get copies.
                _defaultSettings = settings;
            }
        }

        /// <summary>
        /// Allows runtime modification of serialization settings for a specific operation.
        /// Useful for experimentation and future features without breaking existing functionality.
        /// </summary>
        /// <param name="configure">Action to configure the serialization settings.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="configure"/> is null.</exception>
        /// <remarks>
        /// Example: RestApiJsonSerializer.ConfigureDefaultSettings(s => s.Formatting = Formatting.Indented);
        /// </remarks>
        public static void ConfigureDefaultSettings(Action<JsonSerializerSettings> configure)
        {
            if (configure == null)
            {
                throw new ArgumentNullException(nameof(configure));
            }

            lock (_lockObject)
            {
                // Starts again from the standard settings each time, so earlier
                // ConfigureDefaultSettings or SetDefaultSettings changes are dropped, not
                // combined.
                var settings = CreateDefaultSettings();
                configure(settings);
                _defaultSettings = settings;
            }
        }

        /// <summary>
        /// Resets the default settings to the standard configuration.
        /// Useful for testing and troubleshooting.
        /// </summary>
        public static void Reset()
        {
            lock (_lockObject)
            {
                // The next DefaultSettings read rebuilds the standard configuration lazily.
                _defaultSettings = null;
            }
        }
    }
}
