using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using Microsoft.Extensions.Configuration;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Common.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator
{
    /// <summary>
    /// Validate configuration.
    /// </summary>
    public sealed class ConfigurationValidatorVersion1 : IConfigurationValidator
    {
        #region Public Members

        /// <summary>
        /// Supported firmware package manifest version
        /// </summary>
        public const uint SUPPORTED_MANIFEST_VERSION = 1;

        #endregion // Public Members

        #region Private Members

        /// <summary>
        /// A <see cref="IEqualityComparer{T}"/> implementation used to compare section names, and string[] required section structures <see cref="CheckForMissingSections(IConfiguration, IImmutableList{string})"/>
        /// </summary>
        private class NameComparer : IEqualityComparer<string>
        {
            #region Public Methods

            /// <summary>
            /// Compares two names without case-sensitivity.
            /// </summary>
            /// <param name="name1"></param>
            /// <param name="name2"></param>
            /// <returns></returns>
            public bool Equals(string name1, string name2)
            {
                // The same reference, including two nulls, counts as a match before any trimming
                // or null checks run.
                if (string.ReferenceEquals(name1, name2))
                {
                    return true;
                }
                // Only one side can be null here, because two nulls were already matched by
                // reference above.
                if (name2 is null || name1 is null)
                {
                    return false;
                }
                // Leading and trailing spaces are ignored and case is compared ordinally, so "
                // Header " matches "header".
                var result = string.Compare(name1.Trim(), name2.Trim(), StringComparison.OrdinalIgnoreCase);
                return 0 == result;
            }

            /// <summary>
            /// Svc required to implement interface.
            /// </summary>
            /// <param name="name"></param>
            public int GetHashCode(string name)
            {
                // A null name hashes to 0 so that the comparer can take null without throwing.
                if (name == null)
                {
                    return 0;
                }
                // This hash is case-sensitive and untrimmed, so it does not agree with Equals for
                // "Header" and "header". This is harmless for the Contains calls in this class,
                // which use only Equals.
                return name.GetHashCode();
            }

            #endregion // Public Methods
        }

        /// <summary>
        /// One shared instance serves every validator, since the comparer holds no state.
        /// </summary>
        private static readonly IEqualityComparer<string> _nameComparer = new NameComparer();
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;


        #endregion // Private Members

        #region Public Methods and Constructors

        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="timeoutHelperFactory"></param>
        public ConfigurationValidatorVersion1(ITimeoutHelperFactory timeoutHelperFactory)
        {
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// Validate that the configuration items specified in firmware manifest are present and valid.
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> provided by a <see cref="IConfigurationProvider"/> instance.</param>
        /// <param name="timeoutMs">number of milliseconds to wait for function to complete. Must be greater than or equal to 0, or <see cref="Timeout.Infinite"/>.</param>
        /// <param name="cancellationToken">A cancellation token to cancel task.</param>
        /// <returns>A <see cref="ConfigurationValidatorResponse"/> indicating result.</returns>
        public async Task<ConfigurationValidatorResponse> ValidateConfigurationAsync(IConfiguration configuration, int timeoutMs, CancellationToken cancellationToken)
        {
            // Throw if bogus parameter.
            TimeoutHelper.ThrowIfInvalid(timeoutMs, nameof(timeoutMs));

            // The checks run on a thread-pool thread, and each check returns its own response
            // without throwing. So Timeout and Cancelled can only come from the CheckTimeAndCancel
            // calls between steps.
            return await Task.Run(() => 
            {
                // Initialize timeout helper 
                try
                {
                    ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

                    // Check if caller wanted to cancel.
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                    // Check that all required sections are present.
                    var result = CheckForMissingSections(configuration, ManifestV1Constants.REQUIRED_SECTIONS);
                    // Validation stops at the first failing step, so the caller sees only one
                    // error code even when several rules are broken.
                    if (!result.Ok)
                    {
                        return result;
                    }

                    // Check if caller wanted to cancel.    
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                    // Verify that no sections not specified in v1 spec are present.
                    result = CheckForUnknownSections(configuration, ManifestV1Constants.REQUIRED_SECTIONS);
                    // The allowed list is the same as the required list, so after both steps the
                    // top-level sections must be exactly REQUIRED_SECTIONS, ignoring case and
                    // surrounding spaces.
                    if (!result.Ok)
                    {
                        return result;
                    }

                    // Check if caller wanted to cancel.    
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                    // Check header.version key value.
                    result = VerifyVersion(configuration, SUPPORTED_MANIFEST_VERSION, "header", "version");
                    // The version is checked before the other header keys, so a manifest with an
                    // unsupported version reports InvalidVersion rather than MissingKey or
                    // UnknownKey.
                    if (!result.Ok)
                    {
                        return result;
                    }

                    // Check if caller wanted to cancel.
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                    // Check for missing header keys.
                    result = CheckForMissingKeys(configuration, "header", ManifestV1Constants.REQUIRED_HEADER_KEYS);
                    if (!result.Ok)
                    {
                        return result;
                    }

                    // Check if caller wanted to cancel.
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                    // Check for unknown (not defined in specification) keys in header section.
                    result = CheckForUnknownKeys(configuration, "header", ManifestV1Constants.REQUIRED_HEADER_KEYS);
                    // Header keys, like sections, must match exactly: every required key must be
                    // present and no other key is allowed.
                    if (!result.Ok)
                    {
                        return result;
                    }

                    // Loop through bootloader, firmware, and parameters sections.
                    foreach (var section in ManifestV1Constants.NON_HEADER_SECTIONS)
                    {
                        // Check if caller wanted to cancel.
                        AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                        // Check for any missing entries.
                        result = CheckForMissingKeys(configuration, section, ManifestV1Constants.REQUIRED_COMPONENT_KEYS);
                        if (!result.Ok)
                        {
                            return result;
                        }
                        // Check if caller wanted to cancel.
                        AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                        // Check for unknown (not defined in specification) keys.
                        result = CheckForUnknownKeys(configuration, section, ManifestV1Constants.REQUIRED_COMPONENT_KEYS);
                        if (!result.Ok)
                        {
                            return result;
                        }
                    }
                    // All good.
                    return ConfigurationValidatorResponse.SUCCESS;
                }
                catch (TimeoutException timeoutException)
                {
                    // Only these two exceptions are turned into responses here. Anything else
                    // thrown by CreateNew or CheckTimeAndCancel faults the returned task.
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Timeout, $"{timeoutException}");
                }
                catch (OperationCanceledException operationCanceled)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Cancelled, $"{operationCanceled}");
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Check that all all required sections are present in <see cref="IConfiguration"/>
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> provided to <see cref="ConfigurationValidatorVersion1.ValidateConfigurationAsync(IConfiguration, int, CancellationToken)"/></param>
        /// <param name="requiredSections"><see cref="IImmutableList{string}"/> of required section names for this configuration.</param>
        /// <returns>A <see cref="ConfigurationValidatorResponse"/> indicating the result.</returns>
        public static ConfigurationValidatorResponse CheckForMissingSections(IConfiguration configuration, IImmutableList<string> requiredSections)
        {
            try
            {
                // If caller does not pass any specific sections, then all sections are allowed.
                if(requiredSections == ImmutableList<string>.Empty)
                {
                    return ConfigurationValidatorResponse.SUCCESS;
                }

                var missingSections = new List<string>();

                // Every section is checked rather than stopping at the first, so the error lists
                // all missing sections at once.
                foreach (var section in requiredSections)
                {
                    try
                    {
                        // GetRequiredSection throws InvalidOperationException when the section
                        // does not exist, and that exception is how a missing section is detected
                        // here.
                        configuration.GetRequiredSection(section);
                    }
                    catch (InvalidOperationException)
                    {
                        missingSections.Add(section);
                    }
                }
                if (missingSections.Count > 0)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.MissingSection, $"The following reqiured sections are missing from the configuration file: '{string.Join(" ,", missingSections)}'.");
                }
                return ConfigurationValidatorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Check that there are no sections in <see cref="IConfiguration"/> that are not required. 
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> <see cref="ConfigurationValidatorVersion1.ValidateConfigurationAsync(IConfiguration, int, CancellationToken)"/></param>
        /// <param name="allowedSections"><see cref="IImmutableList{string}"/> of allowed section names for this configuration.</param>
        /// <returns>A <see cref="ConfigurationValidatorResponse"/> indicating the result.</returns>
        public static ConfigurationValidatorResponse CheckForUnknownSections(IConfiguration configuration, IImmutableList<string> allowedSections)
        {
            try
            {
                var unknownSections = new List<string>();

                // Only top-level children are checked. Keys nested inside allowed sections are
                // checked separately by CheckForUnknownKeys.
                foreach(var section in configuration.GetChildren())
                {
                    // An empty allowed list rejects every section present, and an empty
                    // configuration always passes.
                    if(!allowedSections.Contains(section.Key, _nameComparer))
                    {
                       unknownSections.Add(section.Key);
                    }
                }
                if (unknownSections.Count > 0)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.UnknownSection, $"The following unknown sections are present in the configuration file: '{string.Join(" ,", unknownSections)}'.");
                }
                return ConfigurationValidatorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Check that specified key has the specified version number.
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> <see cref="ConfigurationValidatorVersion1.ValidateConfigurationAsync(IConfiguration, int, CancellationToken)"/></param>
        /// <param name="validVersionNumber">The valid version number for this manifest.</param>
        /// <param name="headerSection">The name of the header section to look for the manifest version key under.</param>
        /// <param name="versionKey">The name of the key that holds the manifest version.</param>
        /// <returns>A <see cref="ConfigurationValidatorResponse"/> indicating the result.</returns>
        public static ConfigurationValidatorResponse VerifyVersion(IConfiguration configuration, uint validVersionNumber, string headerSection, string versionKey)
        {
            try
            {
                // Check that version exists.
                (var ok, var value, var errorCode, var detail) = GetValue(configuration, headerSection, versionKey);
                if (!ok)
                {
                    return new ConfigurationValidatorResponse(errorCode.Value, detail);
                }
                // uint.TryParse rejects negative numbers, fractions and values above
                // uint.MaxValue, so "-1" and "1.0" both give InvalidVersion.
                if (!uint.TryParse(value, out var actualVersionNumber))
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.InvalidVersion, $"The value for the key '{versionKey}' in section '{headerSection}' is not a valid uint. Value: '{value}'");
                }
                if (actualVersionNumber != validVersionNumber)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.InvalidVersion, $"Was expecting manifest version {validVersionNumber}, but found {actualVersionNumber} instead.");
                }
                return ConfigurationValidatorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Get a config value for the specified section and key
        /// </summary>
        /// <param name="configuration">The config to retrieve the value from.</param>
        /// <param name="section">The config section to retrieve the value from.</param>
        /// <param name="key">The key of the value to retrive</param>
        /// <returns><see cref="ValueTuple{bool, value, error, detail}"/> where bool is true unless error, value is the retrieved key, and error will indicate which error, and detail will have details.</returns>
        public static (bool ok, string value, ConfigurationValidatorErrors? error, string detail) GetValue(IConfiguration configuration, string section, string key)
        {
            // This method reports every failure through the tuple and never throws. On success the
            // error and detail are null.
            try
            {
                IConfigurationSection configurationSection = null;
                try
                {
                    configurationSection = configuration.GetRequiredSection(section);
                }
                catch (InvalidOperationException )
                {
                    return (false, string.Empty, ConfigurationValidatorErrors.MissingSection, $"Could not find section '{section}'.");
                }

                // This guard covers a section that GetRequiredSection returns as null instead of
                // throwing.
                if (configurationSection is null)
                {
                    return (false, string.Empty, ConfigurationValidatorErrors.MissingSection, $"Could not find section '{section}'.");
                }
                var value = configurationSection.GetSection(key)?.Value;
                // A key that exists only as a parent of nested keys has a null Value, so it is
                // reported as MissingKey too.
                if (value is null)
                {
                    return (false, string.Empty, ConfigurationValidatorErrors.MissingKey, $"Could not find the key '{key}' in section '{section}'.");
                }
                return (true, value, default, default);
            }
            catch (Exception ex)
            {
                return (false, string.Empty, ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Check that all required keys are present in specified section.
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> <see cref="ConfigurationValidatorVersion1.ValidateConfigurationAsync(IConfiguration, int, CancellationToken)"/></param>
        /// <param name="section">The name of the section to check in.</param>
        /// <param name="requiredKeys">The keys that are required to be present in the specified section.</param>
        /// <returns>A <see cref="ConfigurationValidatorResponse"/> indicating the result.</returns>
        public static ConfigurationValidatorResponse CheckForMissingKeys(IConfiguration configuration, string section, IImmutableList<string> requiredKeys)
        {
            try
            {
                // Unlike CheckForMissingSections, the shared Empty instance is treated as a caller
                // error here rather than as "anything goes".
                if(requiredKeys == ImmutableList<string>.Empty)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.InvalidParameter, "requiredKeys is empty, therefore no key can be required.");
                }

                IConfigurationSection configurationSection;
                try
                {
                    configurationSection = configuration.GetRequiredSection(section);
                }
                catch (InvalidOperationException)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.MissingSection, $"Section '{section}' could not be found in the configuration.");
                }

                List<string> missingKeys = new List<string>();

                foreach (string key in requiredKeys)
                {
                    // A key counts as present only if it has a non-null value. An empty string is
                    // present, but a key with child entries and no value is missing.
                    if (configurationSection.GetSection(key)?.Value is null)
                    {
                        missingKeys.Add(key);
                    }
                }
                if (missingKeys.Count > 0)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.MissingKey, $"The following reqiured keys are missing from the '{section}' section: '{string.Join(" ,", missingKeys)}'.");
                }
                return ConfigurationValidatorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Check for unknown (undefined) keys in specified section.
        /// </summary>
        /// <param name="configuration"><see cref="IConfiguration"/> <see cref="ConfigurationValidatorVersion1.ValidateConfigurationAsync(IConfiguration, int, CancellationToken)"/></param>
        /// <param name="section">The name of the section to check in.</param>
        /// <param name="allowedKeys">The list of known/allowed keys that can be present in the specified section.</param>
        /// <returns></returns>
        public static ConfigurationValidatorResponse CheckForUnknownKeys(IConfiguration configuration, string section, IImmutableList<string> allowedKeys)
        {
            try
            {
                // As in CheckForMissingKeys, only the shared Empty instance is rejected, because
                // the test compares references.
                if(allowedKeys == ImmutableList<string>.Empty)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.InvalidParameter, "allowedKeys is empty, therefore no key can be allowed.");
                }

                // A missing section throws here and is reported as Exception, not MissingSection.
                // In ValidateConfigurationAsync the earlier missing-key check already returns
                // MissingSection first.
                var configurationSection = configuration.GetRequiredSection(section);
                List<string> unknownKeys = new List<string>();

                foreach (var key in configurationSection.GetChildren())
                {
                    // Only direct children are compared, so nested keys below an allowed key are
                    // not checked.
                    if (!allowedKeys.Contains(key.Key, _nameComparer))
                    {
                        unknownKeys.Add(key.Key);
                    }
                }
                if (unknownKeys.Count > 0)
                {
                    return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.UnknownKey, $"The following unknown keys are present in section '{section}': '{string.Join(" ,", unknownKeys)}'.");
                }
                return ConfigurationValidatorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                return new ConfigurationValidatorResponse(ConfigurationValidatorErrors.Exception, $"{ex}");
            }
        }

        #endregion // Public Methods and Constructors
    }
}
