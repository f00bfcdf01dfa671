/*
 * Builds a firmware configuration as a tree of configuration sections, using values read from the
 * instrument's variable database. GetConfigurationAsync creates one timeout helper and builds six
 * sections in a fixed order. The header holds the instrument id read from the database and the
 * current UTC date. The versions section holds one packed 32-bit value per firmware component,
 * split into four bytes. The files, sha1checksums, notes and forcereload sections give every
 * component key the same fixed value. The section builders catch exceptions and return a tuple of
 * success flag, section, error code and message, and the first failure stops the build. The two
 * static maps link each component to its database variable and to its key in every section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using Microsoft.Extensions.Configuration;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using TocDef = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider
{
    public sealed class TartDBConfigurationProvider : IConfigurationProvider
    {
        /// <summary>
        /// Forty '0' characters, the text length of a SHA-1 digest written in hex.
        /// BuildChecksumSection gives this value to every component key in the sha1checksums
        /// section.
        /// </summary>
        public static readonly string DEFAULT_CHECKSUM = new string('0', 40);

        /// <summary>
        /// All three dependencies are required. A null throws ArgumentNullException here, so the
        /// rest of the class uses the fields without null checks.
        /// </summary>
        public TartDBConfigurationProvider(
            ISuperTartDBVariableManager superTartDBVariableManager,
            ITimeProvider timeProvider,
            ITimeoutHelperFactory timeoutHelperFactory)
        {
            _superTartDBVariableManager = superTartDBVariableManager
                ?? throw new ArgumentNullException(nameof(superTartDBVariableManager));

            _timeProvider = timeProvider
                ?? throw new ArgumentNullException(nameof(timeProvider));

            _timeoutHelperFactory = timeoutHelperFactory
                ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// timeoutMS is a budget for the whole call, not for each read. The single helper created
        /// below goes to the header and versions builders, and each database read asks it for the
        /// time still left, so later reads get less. This method does not throw: any exception,
        /// including one from a builder's caller side, becomes an Exception error response that
        /// carries the exception text.
        /// </summary>
        public async Task<ConfigurationProviderResponse> GetConfigurationAsync(
            int timeoutMS,
            CancellationToken cancellationToken)
        {
            try
            {
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

                //header
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) headerResponse = await BuildHeaderSectionAsync(
                        _superTartDBVariableManager,
                        _timeProvider,
                        timeoutHelper,
                        cancellationToken)
                    .ConfigureAwait(false);
                // On each failure path the builders set a non-null ErrorCode, so reading .Value
                // here does not throw. The same holds for the checks below.
                if (!headerResponse.Success)
                {
                    return new ConfigurationProviderResponse(headerResponse.ErrorCode.Value, headerResponse.ErrorMessage);
                }

                //versions
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) versionsResponse = await BuildVersionSectionAsync(
                        _superTartDBVariableManager,
                        COMPONENT_TO_TARTDB_MAP,
                        COMPONENT_TO_KEY_MAP,
                        timeoutHelper,
                        cancellationToken)
                    .ConfigureAwait(false);
                if (!versionsResponse.Success)
                {
                    return new ConfigurationProviderResponse(versionsResponse.ErrorCode.Value, versionsResponse.ErrorMessage);
                }

                //files
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) filesResponse = BuildFileSection(COMPONENT_TO_KEY_MAP);
                if (!filesResponse.Success)
                {
                    return new ConfigurationProviderResponse(filesResponse.ErrorCode.Value, filesResponse.ErrorMessage);
                }

                //sha1checksums
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) sha1checksumsResponse = BuildChecksumSection(COMPONENT_TO_KEY_MAP);
                if (!sha1checksumsResponse.Success)
                {
                    return new ConfigurationProviderResponse(sha1checksumsResponse.ErrorCode.Value, sha1checksumsResponse.ErrorMessage);
                }

                //notes
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) notesResponse = BuildNoteSection(COMPONENT_TO_KEY_MAP);
                if (!notesResponse.Success)
                {
                    return new ConfigurationProviderResponse(notesResponse.ErrorCode.Value, notesResponse.ErrorMessage);
                }

                //forcereload
                (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) forceReloadResponse = BuildForceReloadSection(COMPONENT_TO_KEY_MAP);
                if (!forceReloadResponse.Success)
                {
                    return new ConfigurationProviderResponse(forceReloadResponse.ErrorCode.Value, forceReloadResponse.ErrorMessage);
                }

                // The names used here match the section names that each builder gives its own
                // section. A lookup by name therefore finds a section whose own name agrees with
                // it.
                IImmutableDictionary<string, IConfigurationSection> configurationsSections
                    = ImmutableDictionary<string, IConfigurationSection>.Create(
                        "header", headerResponse.ConfigurationSection,
                        "versions", versionsResponse.ConfigurationSection,
                        "files", filesResponse.ConfigurationSection,
                        "sha1checksums", sha1checksumsResponse.ConfigurationSection,
                        "notes", notesResponse.ConfigurationSection,
                        "forcereload", forceReloadResponse.ConfigurationSection);

                return new ConfigurationProviderResponse(new TartDBConfiguration(configurationsSections));
            }
            catch (Exception e)
            {
                // Interpolating the exception calls its ToString. The message then holds the
                // exception type, its message and its stack trace, not only the message.
                return new ConfigurationProviderResponse(ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Set once in the constructor and never null after it. GetConfigurationAsync passes them
        /// on to the static builders, which hold no state of their own.
        /// </summary>
        private readonly ISuperTartDBVariableManager _superTartDBVariableManager;
        private readonly ITimeProvider _timeProvider;
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// Maps each firmware component to the database variable that stores its packed version
        /// number. BuildVersionSectionAsync walks every value of the FirmwareComponents enum, not
        /// the keys of this map. A component with no entry here therefore fails the whole versions
        /// section with NotFound.
        /// </summary>
        public static readonly IImmutableDictionary<FirmwareComponents, TocDef> COMPONENT_TO_TARTDB_MAP =
            ImmutableDictionary<FirmwareComponents, TocDef>.Create(
                FirmwareComponents.Core, TocDef.R_COMPUTER_FIRMWARE_VERSION,
                FirmwareComponents.Touchscreen, TocDef.R_TOUCHSCREEN_FIRMWARE_VERSION,
                FirmwareComponents.PicPersonality, TocDef.R_SERVO_DSPIC_FIRMWARE_VERSION,
                FirmwareComponents.PicLowerPrtD, TocDef.R_PRT_FIRMWARE_VERSION_1,
                FirmwareComponents.PicUpperPrtE, TocDef.R_PRT_FIRMWARE_VERSION_2,
                FirmwareComponents.PicEnvEhpG, TocDef.R_ENVIRONMENTAL_HARDWARE_VERSION,
                FirmwareComponents.PicFcoPrtH, TocDef.R_HEATER_START_STOP_FIRMWARE_VERSION,
                FirmwareComponents.PicGpibI, TocDef.R_GPIB_COMMS_ADAPTER_FIRMWARE_VERSION,
                FirmwareComponents.PicPowerCtrlQ, TocDef.R_PMC_HARDWARE_VERSION,
                FirmwareComponents.PicSuperchargerCtrlR, TocDef.R_DEF_HARDWARE_VERSION,
                FirmwareComponents.PicFcoPhaseFireCtrlS, TocDef.R_FCO_HEATER_HARDWARE_VERSION,
                FirmwareComponents.PicExtBox0J, TocDef.R_AUXILLIARY_PCB_1_HW_VERSION_NUMBER,
                FirmwareComponents.PicExtBox1K, TocDef.R_AUXILLIARY_PCB_2_HW_VERSION_NUMBER,
                FirmwareComponents.PicExtBox2L, TocDef.R_AUXILLIARY_PCB_3_HW_VERSION_NUMBER,
                FirmwareComponents.PicExtBox3M, TocDef.R_AUXILLIARY_PCB_4_HW_VERSION_NUMBER);

        /// <summary>
        /// Gives each component the key it has in the versions, files, sha1checksums, notes and
        /// forcereload sections. The keys must be distinct. If two components shared a key, the
        /// second Dictionary.Add in the section builders would throw, and the catch there would
        /// report an Exception error.
        /// </summary>
        public static readonly IImmutableDictionary<FirmwareComponents, string> COMPONENT_TO_KEY_MAP =
            ImmutableDictionary<FirmwareComponents, string>.Create(
                    FirmwareComponents.Core, "core_package",
                    FirmwareComponents.Touchscreen, "touchscreen",
                    FirmwareComponents.PicPersonality, "dsPicPersonality",
                    FirmwareComponents.PicLowerPrtD, "D_LowerPRT",
                    FirmwareComponents.PicUpperPrtE, "E_UpperPRT",
                    FirmwareComponents.PicEnvEhpG, "G_EnvironmentEHP",
                    FirmwareComponents.PicFcoPrtH, "H_FcoPRT",
                    FirmwareComponents.PicGpibI, "I_GPIBInterface",
                    FirmwareComponents.PicPowerCtrlQ, "Q_PowerCtrl",
                    FirmwareComponents.PicSuperchargerCtrlR, "R_SuperchargerCtrl",
                    FirmwareComponents.PicFcoPhaseFireCtrlS, "S_FcoPhaseFireCtrl",
                    FirmwareComponents.PicExtBox0J, "J_ExtBox0",
                    FirmwareComponents.PicExtBox1K, "K_ExtBox1",
                    FirmwareComponents.PicExtBox2L, "L_ExtBox2",
                    FirmwareComponents.PicExtBox3M, "M_ExtBox3");

        /// <summary>
        /// Reads one unsigned 32-bit variable and decodes it into a Version. If the read reports no
        /// success, the result is NotFound with Version.MISSING_VERSION. BuildVersionSectionAsync
        /// accepts that result instead of failing. A thrown exception gives the Exception code,
        /// again with MISSING_VERSION.
        /// </summary>
        public static async Task<(bool Success, Version Version, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)> GetTartComponentVersionAsync(
            ISuperTartDBVariableManager superTartDBVariableManager,
            TocDef tartKey,
            int timeoutMS,
            CancellationToken cancellationToken)
        {
            try
            {
                (bool Success, uint Value) readResponse = await superTartDBVariableManager.TryGetUIntAsync(
                        tartKey,
                        timeoutMS,
                        cancellationToken)
                    .ConfigureAwait(false);

                if (!readResponse.Success)
                {
                    return (false,
                            Version.MISSING_VERSION,
                            ConfigurationProviderErrors.NotFound,
                            $"Could not locate a version variable in the tart database for the {tartKey} component.");
                }

                // The most significant byte is the major number and the least significant byte is
                // the build number. For example, 0x01020304 decodes to major 1, minor 2, revision
                // 3 and build 4. Each mask-and-shift leaves a value from 0 to 255, so the byte
                // casts lose nothing.
                byte major = (byte)((readResponse.Value & 0xFF000000) >> 24);
                byte minor = (byte)((readResponse.Value & 0x00FF0000) >> 16);
                byte revision = (byte)((readResponse.Value & 0x0000FF00) >> 8);
                byte build = (byte)((readResponse.Value & 0x000000FF) >> 0);

                Version version = new Version(major, minor, revision, build);

                return (true, version, null, string.Empty);
            }
            catch (Exception e)
            {
                return (false, Version.MISSING_VERSION, ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Reads the instrument id from the given database variable and adds three values that need
        /// no read: today's date, a reboot flag and the format version. Only the instrument id read
        /// can fail this section. Its error code and message pass through unchanged.
        /// </summary>
        public static async Task<(bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)>
            BuildHeaderSectionAsync(
                ISuperTartDBVariableManager superTartDBVariableManager,
                ITimeProvider timeProvider,
                ITimeoutHelper timeoutHelper,
                CancellationToken cancellationToken)
        {
            try
            {
                (bool Success, INSTRUMENTID? InstrumentId, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) instrumentIdResponse
                    = await GetInstumentIdAsync(superTartDBVariableManager, TocDef.CLIENT_ARES_ID, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!instrumentIdResponse.Success)
                {
                    return (false, null, instrumentIdResponse.ErrorCode, instrumentIdResponse.ErrorMessage);
                }

                // A Success result always comes with a non-null id, and that id passed
                // Enum.IsDefined. Interpolation therefore writes the member's name, not a bare
                // number.
                IConfigurationSection instrumentIdSection = BuildKeyValuePairSection(
                    "instrument",
                    $"{instrumentIdResponse.InstrumentId}");

                // The date is taken at build time in UTC, not read from the instrument. "M/d/yyyy"
                // writes month and day without leading zeros and a four-digit year. The invariant
                // culture keeps '/' as the separator whatever culture the thread uses.
                IConfigurationSection releaseDateSection = BuildKeyValuePairSection(
                    "releasedate",
                    timeProvider.UtcNow.ToString("M/d/yyyy", CultureInfo.InvariantCulture));

                // bool formats as "False", so lowercasing gives "false". The forcereload section
                // below produces its values the same way.
                IConfigurationSection instumentRebootRequiredSection = BuildKeyValuePairSection(
                    "instrumentRebootRequired",
                    $"{false}".ToLower());

                IConfigurationSection versionSection = BuildKeyValuePairSection(
                    "version",
                    "1");

                IImmutableDictionary<string, IConfigurationSection> headerConfigurationSections
                    = ImmutableDictionary<string, IConfigurationSection>.Create(
                        "instrument", instrumentIdSection,
                        "releasedate", releaseDateSection,
                        "instrumentRebootRequired", instumentRebootRequiredSection,
                        "version", versionSection);

                // The header section has an empty value of its own. Its content is the four child
                // sections, each keyed by the same name as its own key.
                IConfigurationSection headerConfigurationSection = new TartDBConfigurationSection(
                    "header",
                    String.Empty,
                    "header",
                    headerConfigurationSections);

                return (true, headerConfigurationSection, null, String.Empty);

            }
            catch (Exception e)
            {
                return (false, null, ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Builds one child per FirmwareComponents value, in two passes. The first pass reads every
        /// version. The second pass turns each version into a keyed child. A variable that cannot
        /// be found does not fail the section: that component is recorded with
        /// Version.MISSING_VERSION. Any other read failure, or a component missing from either map,
        /// ends the section with an error.
        /// </summary>
        public static async Task<(bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)>
            BuildVersionSectionAsync(
                ISuperTartDBVariableManager superTartDBVariableManager,
                IImmutableDictionary<FirmwareComponents, TocDef> componentToTartDbMap,
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap,
                ITimeoutHelper timeoutHelper,
                CancellationToken cancellationToken)
        {
            try
            {
                IDictionary<FirmwareComponents, Version> versions = new Dictionary<FirmwareComponents, Version>();
                foreach (FirmwareComponents firmwareComponent in Enum.GetValues(typeof(FirmwareComponents)))
                {
                    if (!componentToTartDbMap.TryGet(firmwareComponent, out TocDef tartValue))
                    {
                        return (false,
                                null,
                                ConfigurationProviderErrors.NotFound,
                                $"Could not find the Tart database value for the {nameof(firmwareComponent)} '{firmwareComponent}'");
                    }

                    (bool Success, Version Version, ConfigurationProviderErrors? ErrorCode, string ErrorMessage) readResponse
                        = await GetTartComponentVersionAsync(
                                superTartDBVariableManager,
                                tartValue,
                                timeoutHelper.GetRemainingTime(),
                                cancellationToken)
                                    .ConfigureAwait(false);

                    // NotFound is let through on purpose. For that code the Version is
                    // MISSING_VERSION, which is stored like any other version.
                    if (!readResponse.Success
                        && readResponse.ErrorCode != ConfigurationProviderErrors.NotFound)
                    {
                        return (readResponse.Success, null, readResponse.ErrorCode, readResponse.ErrorMessage);
                    }

                    // If two enum names share one underlying value, Enum.GetValues returns that
                    // value twice. This Add would then throw, and the catch below turns that into
                    // an Exception error.
                    versions.Add(firmwareComponent, readResponse.Version);
                }

                IDictionary<string, IConfigurationSection> configurationSections = new Dictionary<string, IConfigurationSection>();

                foreach (KeyValuePair<FirmwareComponents, Version> kvp in versions)
                {
                    // This runs only after all reads have succeeded or returned NotFound. A
                    // key-map gap is therefore found only after every database read has already
                    // been made.
                    if (!componentToKeyMap.TryGet(kvp.Key, out string key))
                    {
                        return (false,
                                null,
                                ConfigurationProviderErrors.NotFound,
                                $"Could not map the {nameof(kvp.Key)} '{kvp.Key}' to a key value.");
                    }

                    // The child's value is the Version's own ToString text. Its format comes from
                    // the Version type.
                    IConfigurationSection configSection = BuildKeyValuePairSection(key, kvp.Value.ToString());
                    configurationSections.Add(key, configSection);
                }

                IImmutableDictionary<string, IConfigurationSection> configurationSectionsImmutable = ImmutableDictionaryHelper.CreateImmutable(configurationSections);

                IConfigurationSection versionConfigurationSection = new TartDBConfigurationSection(
                    "versions",
                    String.Empty,
                    "versions",
                    configurationSectionsImmutable);

                return (true, versionConfigurationSection, null, String.Empty);
            }
            catch (Exception e)
            {
                return (false, null, ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Every component key gets an empty value.
        /// </summary>
        public static (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)
            BuildFileSection(
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap)
        {
            return BuildEmptySection("files", String.Empty, componentToKeyMap);
        }

        /// <summary>
        /// Every component key gets DEFAULT_CHECKSUM as its value.
        /// </summary>
        public static (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)
            BuildChecksumSection(
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap)
        {
            return BuildEmptySection("sha1checksums", DEFAULT_CHECKSUM, componentToKeyMap);
        }

        /// <summary>
        /// Every component key gets an empty value.
        /// </summary>
        public static (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)
            BuildNoteSection(
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap)
        {
            return BuildEmptySection("notes", String.Empty, componentToKeyMap);
        }

        /// <summary>
        /// Every component key gets "false", the lowercased text of the bool.
        /// </summary>
        public static (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)
            BuildForceReloadSection(
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap)
        {
            return BuildEmptySection("forcereload", $"{false}".ToLower(), componentToKeyMap);
        }

        /// <summary>
        /// Shared by the four fixed-value sections. It makes one leaf child per FirmwareComponents
        /// value, all with defaultKeyValue, under a parent named sectionName. The first component
        /// with no key gives NotFound and no section. A duplicate key makes Dictionary.Add throw,
        /// which the catch reports as Exception.
        /// </summary>
        public static (bool Success, IConfigurationSection? ConfigurationSection, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)
            BuildEmptySection(
                string sectionName,
                string defaultKeyValue,
                IImmutableDictionary<FirmwareComponents, string> componentToKeyMap)
        {
            try
            {
                IDictionary<string, IConfigurationSection> configurationSections = new Dictionary<string, IConfigurationSection>();

                foreach (FirmwareComponents firmwareComponent in Enum.GetValues(typeof(FirmwareComponents)))
                {
                    if (!componentToKeyMap.TryGet(firmwareComponent, out string key))
                    {
                        return (false,
                                null,
                                ConfigurationProviderErrors.NotFound,
                                $"Could not map the {nameof(firmwareComponent)} '{firmwareComponent}' to a key value.");
                    }

                    IConfigurationSection configSection = BuildKeyValuePairSection(key, defaultKeyValue);
                    configurationSections.Add(key, configSection);
                }

                IImmutableDictionary<string, IConfigurationSection> configurationSectionsImmutable = ImmutableDictionaryHelper.CreateImmutable(configurationSections);

                IConfigurationSection configurationSection = new TartDBConfigurationSection(
                    sectionName,
                    String.Empty,
                    sectionName,
                    configurationSectionsImmutable);

                return (true, configurationSection, null, String.Empty);
            }
            catch (Exception e)
            {
                return (false, null, ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Reads a signed integer variable and accepts it only if it equals a declared INSTRUMENTID
        /// member. A failed read gives NotFound. A value outside the enum gives
        /// InvalidInstrumentId. An exception gives Exception. On success the nullable id is always
        /// set.
        /// </summary>
        public static async Task<(bool Success, INSTRUMENTID? InstrumentId, ConfigurationProviderErrors? ErrorCode, string ErrorMessage)>
            GetInstumentIdAsync(
                ISuperTartDBVariableManager superTartDBVariableManager,
                TocDef tartKey,
                ITimeoutHelper timeoutHelper,
                CancellationToken cancellationToken)
        {
            try
            {
                (bool Success, int Value) readResponse
                    = await superTartDBVariableManager.TryGetIntAsync(
                            tartKey,
                            timeoutHelper.GetRemainingTime(),
                            cancellationToken)
                        .ConfigureAwait(false);

                if (!readResponse.Success)
                {
                    return (false,
                            null,
                            ConfigurationProviderErrors.NotFound,
                            $"Unsuccessfully attempted to read the value {readResponse.Value} from the Instrument.");
                }

                // Enum.IsDefined accepts only an exact member value. For example, a combination of
                // flag values that has no named member of its own is rejected here.
                if (!Enum.IsDefined(typeof(INSTRUMENTID), readResponse.Value))
                {
                    return (false,
                            null,
                            ConfigurationProviderErrors.InvalidInstrumentId,
                            $"Read the value {readResponse.Value} from the Instrument, which is not a valid {nameof(INSTRUMENTID)}.");
                }

                return (true, (INSTRUMENTID)readResponse.Value, null, String.Empty);

            }
            catch (Exception e)
            {
                return (false, null, ConfigurationProviderErrors.Exception, $"{e}");
            }
        }

        /// <summary>
        /// Makes a leaf section with no children. The key doubles as the section's name. A null
        /// value is stored as an empty string. A null, empty or whitespace key throws instead of
        /// returning an error tuple. Every caller in this class calls it inside a try block, which
        /// turns the throw into an Exception error.
        /// </summary>
        public static IConfigurationSection BuildKeyValuePairSection(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentOutOfRangeException(nameof(key), $"{nameof(key)} can not be null or empty.");
            }

            return new TartDBConfigurationSection(key, value ?? string.Empty, key, ImmutableDictionary<string, IConfigurationSection>.Empty);
        }
    }
}
