/*
 * Holds the fixed names used to read a version 1 manifest and groups them into immutable lists.
 * The names are six section names, four header keys and fifteen component keys, and there is also
 * a set of release date formats. REQUIRED_SECTIONS, REQUIRED_HEADER_KEYS and
 * REQUIRED_COMPONENT_KEYS are built from the string constants above them. NON_HEADER_SECTIONS is
 * derived from REQUIRED_SECTIONS when the class initializes. All members are static and the class
 * keeps no other state.
 */
using Immutable2;
using System.Linq;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared
{
    // This class is a helper for working with a manifest file version 1.  This class contains all
    // the expected sections, header keys, header versions, and minor manifest information.
    public static class ManifestV1Constants
    {
        // All the required sections within the manifest file version 1.
        public const string HEADER_SECTION = "header";

        /// <summary>
        /// Its per-component values become the four-part Version in FirmwareComponent.Version,
        /// whose parts are bytes and so each run from 0 to 255.
        /// </summary>
        public const string VERSIONS_SECTION = "versions";

        /// <summary>
        /// Supplies each component's file path relative to the manifest's directory, kept as
        /// FirmwareComponent.File.
        /// </summary>
        public const string FILES_SECTION = "files";

        /// <summary>
        /// Its values end up as the byte list FirmwareComponent.Checksum, whose expected length is
        /// SHA1CHECKSUM_BYTE_LENGTH.
        /// </summary>
        public const string CHECKSUMS_SECTION = "sha1checksums";

        public const string NOTES_SECTION = "notes";

        /// <summary>
        /// Feeds the ForceLoad flag of each FirmwareComponent; like every section name here it is
        /// all lower case, unlike some header and component keys.
        /// </summary>
        public const string FORCE_RELOAD_SECTION = "forcereload";

        // A SHA-1 checksum is 20 bytes, written in the checksums section as 40 hex characters.
        public const int SHA1CHECKSUM_BYTE_LENGTH = 20;

        // Header keys within the manifest file version 1.
        public const string HEADER_INSTRUMENT_KEY = "instrument";

        /// <summary>
        /// Its value is matched against HEADER_RELEASE_DATE_FORMATS, which lists year-first
        /// patterns before month-first ones, each with two-digit and one-digit month and day, and
        /// with dash and slash separators.
        /// </summary>
        public const string HEADER_RELEASE_DATE_KEY = "releasedate";

        /// <summary>
        /// The only header key in camel case rather than all lower case, so any exact string match
        /// has to use this spelling.
        /// </summary>
        public const string HEADER_INSTRUMENT_REBOOT_REQUIRED_KEY = "instrumentRebootRequired";

        /// <summary>
        /// The four header keys line up with the instrument, release date, reboot flag and version
        /// passed to the Manifest constructor, where the version is a uint rather than a four-part
        /// Version.
        /// </summary>
        public const string HEADER_VERSION_KEY = "version";

        // Component keys that are known from the manifest file version 1 information.
        public const string CORE_COMPONENT_KEY = "core_package";

        public const string TOUCHSCREEN_COMPONENT_KEY = "touchscreen";

        public const string PIC_PERSONALITY_COMPONENT_KEY = "dsPicPersonality";

        /// <summary>
        /// From here on each PIC key starts with the letter that ends its FirmwareComponents name,
        /// such as D for PicLowerPrtD.
        /// </summary>
        public const string PIC_LOWER_PRT_D_COMPONENT_KEY = "D_LowerPRT";

        public const string PIC_UPPER_PRT_E_COMPONENT_KEY = "E_UpperPRT";

        /// <summary>
        /// Like the S key below, its constant name leaves out the letter G that the key and
        /// PicEnvEhpG carry.
        /// </summary>
        public const string PIC_ENVIRONMENT_EHP_COMPONENT_KEY = "G_EnvironmentEHP";

        public const string PIC_FCO_PRT_H_COMPONENT_KEY = "H_FcoPRT";

        public const string PIC_GPIB_I_COMPONENT_KEY = "I_GPIBInterface";

        public const string PIC_POWER_CTRL_Q_COMPONENT_KEY = "Q_PowerCtrl";

        public const string PIC_SUPER_CHARGER_CTRL_R_COMPONENT_KEY = "R_SuperchargerCtrl";

        public const string PIC_FCO_PHASE_FIRE_CTRL_COMPONENT_KEY = "S_FcoPhaseFireCtrl";

        /// <summary>
        /// The extension box keys J to M follow the S key here and in the enum, so the letters are
        /// not in alphabetical order across the list.
        /// </summary>
        public const string PIC_EXT_BOX_0_J_COMPONENT_KEY = "J_ExtBox0";

        public const string PIC_EXT_BOX_1_K_COMPONENT_KEY = "K_ExtBox1";

        public const string PIC_EXT_BOX_2_L_COMPONENT_KEY = "L_ExtBox2";

        public const string PIC_EXT_BOX_3_M_COMPONENT_KEY = "M_ExtBox3";

        // These are the known formats that the release date can be in based upon C#
        // formatting and parsing.
        public static readonly IImmutableList<string> HEADER_RELEASE_DATE_FORMATS = ImmutableList<string>.Create("yyyy-MM-dd",
                                                                                                                  "yyyy-M-d",
                                                                                                                  "yyyy/MM/dd",
                                                                                                                  "yyyy/M/d",
                                                                                                                  "MM-dd-yyyy",
                                                                                                                  "M-d-yyyy",
                                                                                                                  "MM/dd/yyyy",
                                                                                                                  "M/d/yyyy");

        /// <summary>
        /// Lists all six section names, header included, in the order of the constants above.
        /// </summary>
        public static IImmutableList<string> REQUIRED_SECTIONS = ImmutableList<string>.Create(HEADER_SECTION,
                                                                                              VERSIONS_SECTION,
                                                                                              FILES_SECTION,
                                                                                              CHECKSUMS_SECTION,
                                                                                              NOTES_SECTION,
                                                                                              FORCE_RELOAD_SECTION);

        /// <summary>
        /// Static field initializers run in text order, so this line must stay below
        /// REQUIRED_SECTIONS or Where would receive null and throw; the result is the other five
        /// names, taken once at class initialization, so it does not follow later changes to
        /// REQUIRED_SECTIONS.
        /// </summary>
        public static IImmutableList<string> NON_HEADER_SECTIONS = ImmutableList<string>.Create(REQUIRED_SECTIONS.Where(x => x != HEADER_SECTION));

        /// <summary>
        /// The four header key constants, in declared order.
        /// </summary>
        public static IImmutableList<string> REQUIRED_HEADER_KEYS = ImmutableList<string>.Create(HEADER_INSTRUMENT_KEY,
                                                                                                 HEADER_RELEASE_DATE_KEY,
                                                                                                 HEADER_INSTRUMENT_REBOOT_REQUIRED_KEY,
                                                                                                 HEADER_VERSION_KEY);

        /// <summary>
        /// Fifteen keys, one for each FirmwareComponents member and in the same order, from
        /// core_package for Core to M_ExtBox3 for PicExtBox3M.
        /// </summary>
        public static IImmutableList<string> REQUIRED_COMPONENT_KEYS = ImmutableList<string>.Create(CORE_COMPONENT_KEY,
                                                                                                    TOUCHSCREEN_COMPONENT_KEY,
                                                                                                    PIC_PERSONALITY_COMPONENT_KEY,
                                                                                                    PIC_LOWER_PRT_D_COMPONENT_KEY,
                                                                                                    PIC_UPPER_PRT_E_COMPONENT_KEY,
                                                                                                    PIC_ENVIRONMENT_EHP_COMPONENT_KEY,
                                                                                                    PIC_FCO_PRT_H_COMPONENT_KEY,
                                                                                                    PIC_GPIB_I_COMPONENT_KEY,
                                                                                                    PIC_POWER_CTRL_Q_COMPONENT_KEY,
                                                                                                    PIC_SUPER_CHARGER_CTRL_R_COMPONENT_KEY,
                                                                                                    PIC_FCO_PHASE_FIRE_CTRL_COMPONENT_KEY,
                                                                                                    PIC_EXT_BOX_0_J_COMPONENT_KEY,
                                                                                                    PIC_EXT_BOX_1_K_COMPONENT_KEY,
                                                                                                    PIC_EXT_BOX_2_L_COMPONENT_KEY,
                                                                                                    PIC_EXT_BOX_3_M_COMPONENT_KEY);
    }
}
