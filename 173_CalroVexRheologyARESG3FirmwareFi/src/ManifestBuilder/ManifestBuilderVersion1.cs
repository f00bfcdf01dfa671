/*
 * Turns an IConfiguration that holds a version 1 firmware manifest into a Manifest, or into a
 * ManifestBuilderResponse carrying an error code and a readable message. BuildManifest checks the
 * header values in a fixed order and stops at the first failure. It then calls BuildComponent for
 * each key in ManifestV1Constants.REQUIRED_COMPONENT_KEYS. BuildComponent maps the key through
 * COMPONENT_MAP and reads the versions, files, checksums, notes and force-reload sections through
 * GetValue, parsing values with BuildVersion and BuildChecksum. The helpers report failure through
 * tuples, and the isClient flag decides which values are required.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using Immutable2;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder
{
	/// <summary>
	/// This class builds instances of Manifest, using ManifestV1Constants constants (documentation in ManifestV1Constants)
	/// </summary>
	public sealed class ManifestBuilderVersion1:
		IManifestBuilder
	{
		/// <summary>
		/// BuildManifest rejects any other header.version with InvalidVersion, and any other parsed
		/// instrument with InvalidInstrumentType.
		/// </summary>
		public const uint SUPPORTED_MANIFEST_VERSION = 1;
		public const INSTRUMENTID SUPPORTED_INSTRUMENT_TYPE = INSTRUMENTID.AresG3;

		private readonly ITimeoutHelperFactory _timeoutHelperFactory;

		public ManifestBuilderVersion1(ITimeoutHelperFactory timeoutHelperFactory)
		{
			if (timeoutHelperFactory == null)
				throw new ArgumentNullException("timeoutHelperFactory");

			_timeoutHelperFactory = timeoutHelperFactory;
		}

		/// <summary>
		/// The two entry points differ only in the flag passed to BuildManifest, which reaches
		/// BuildComponent as useClientValidationRules.
		/// </summary>
		public ManifestBuilderResponse BuildClientManifest(IConfiguration configuration)
		{
			//Client manifests should enforce sanity checks on each component, including validating the size of hashes.
			bool isClient = true;
			return BuildManifest(configuration, isClient);
		}
		public ManifestBuilderResponse BuildServerManifest(IConfiguration configuration)
		{
			//Server/installer manifests are lenient with validating each component. Checksumes will not be validated
			bool isClient = false;
			return BuildManifest(configuration, isClient);
		}


		//NOTE - this method must not throw exceptions
		//Builds the manifest, either in 'client' mode, where checksums must conform to exactly 20 bytes
		//or 'server' mode where the checksum is optional (in case we are building the internal installation manifest)
		public static ManifestBuilderResponse BuildManifest(IConfiguration configuration, bool isClient)
		{
			// Everything sits inside one try. A GetRequiredSection call on an absent section
			// throws InvalidOperationException, and that comes back as an Exception error whose
			// message is the exception text.
			try
			{
				//----------------
				//HEADER
				IConfigurationSection headerSection = configuration.GetRequiredSection("header");

				string temp = headerSection.GetRequiredSection("version").Value;
				uint manifestVersion;
				// A missing value, a negative number, or text such as 1.0 fails here with
				// InvalidFormat. A valid number other than 1, such as 2, passes here and is
				// rejected by the next check with InvalidVersion.
				if(temp == null || !uint.TryParse(temp, out manifestVersion))
				{
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidFormat, $"Was expecting the value of header.version to be an unsigned integer. Value was: '{temp}'");
				}

				if(manifestVersion != SUPPORTED_MANIFEST_VERSION)
				{
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidVersion, $"Was expecting the value of header.version to be {SUPPORTED_MANIFEST_VERSION}. Value was: {manifestVersion}.");
				}

				temp = headerSection.GetRequiredSection("instrument").Value;
				INSTRUMENTID instrumentType;
				// Enum.TryParse accepts a member name or a numeric string. The equality check
				// below is therefore what limits the value to the supported instrument.
				if(temp == null || !Enum.TryParse(temp, out instrumentType))
				{
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidFormat, $"Was expecting the value of header.instrument to be '{SUPPORTED_INSTRUMENT_TYPE}'. Value was: '{temp}'");
				}

				// A value naming another INSTRUMENTID member parses above but fails here.
				if(instrumentType != SUPPORTED_INSTRUMENT_TYPE)
				{
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidInstrumentType, $"Was expecting the value of header.instrument to be '{SUPPORTED_INSTRUMENT_TYPE}. Value was: {instrumentType}.");
				}

				temp = headerSection.GetRequiredSection("releasedate").Value;
				DateTime releaseDate;
				// TryParseReleaseDate itself rejects null and blank text, so no separate null test
				// is needed here.
				if(!TryParseReleaseDate(temp, out releaseDate))
				{
					// The message lists every accepted format, quoted and comma-separated, from
					// the same list TryParseReleaseDate tries.
					string expectedFormatsText = String.Join(", ", ManifestV1Constants.HEADER_RELEASE_DATE_FORMATS.Select(x => "'" + x + "'").ToList());
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidFormat, "Was expecting the value of header.releasedate to be a valid date in one of the following formats: (" + expectedFormatsText + "). Value found was: '" + temp + "'");
				}

				temp = headerSection.GetRequiredSection("instrumentRebootRequired").Value;
				bool instrumentRebootRequired;
				// Only true or false, in any letter case, pass; values such as 1 or yes fail.
				if(temp == null || !bool.TryParse(temp, out instrumentRebootRequired))
				{
					return new ManifestBuilderResponse(ManifestBuilderErrors.InvalidFormat, $"Was expecting the value of header.instrumentRebootRequired to be true or false. Value was: '{temp}'");
				}

				//----------------
				//List of components
				Dictionary<FirmwareComponents, FirmwareComponent> components = new Dictionary<FirmwareComponents,FirmwareComponent>();
				// The first component that fails ends the whole build with its code and message,
				// and no partial manifest is returned.
				foreach(string currComponentKey in ManifestV1Constants.REQUIRED_COMPONENT_KEYS)
				{
					var response = BuildComponent(configuration, currComponentKey, isClient);
					if(!response.success)
					{
						// Every failure tuple from BuildComponent carries an error code, so
						// reading Value here never meets a null.
						return new ManifestBuilderResponse(response.errorcode.Value, response.errorMessage);
					}

					FirmwareComponent component = response.firmwarecomponent;
					// Dictionary.Add throws ArgumentException if two keys yield the same
					// ComponentId, and the outer catch turns that into an Exception error.
					components.Add(component.ComponentId, component);
				}

				//---------
				//build response
				var immutableComponents = ImmutableDictionaryHelper.CreateImmutable(components);
				return new ManifestBuilderResponse(new Manifest(instrumentType, releaseDate, instrumentRebootRequired, manifestVersion, immutableComponents));
			}
			catch(Exception e)
			{
				// Interpolating the exception uses its ToString, so the message includes the type,
				// text and stack trace.
				return new ManifestBuilderResponse(ManifestBuilderErrors.Exception, $"{e}");
			}
		}

		//NOTE: This function must not throw exceptions
		public static bool TryParseReleaseDate(string value, out DateTime releaseDate)
		{
			// Null, empty or whitespace-only text fails at once with a default DateTime, before
			// any format is tried.
			if(string.IsNullOrWhiteSpace(value))
			{
				releaseDate = new DateTime();
				return false;
			}

			//Try the formats, one by one.
			foreach(var format in ManifestV1Constants.HEADER_RELEASE_DATE_FORMATS)
			{
				// Formats are tried in list order and the first exact match wins.
				// DateTimeStyles.None allows no leading or trailing whitespace, and
				// InvariantCulture keeps names and separators independent of the machine locale.
				if(DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out releaseDate))
				{
					return true;
				}
			}

			//all attempts fail...
			releaseDate = new DateTime();
			return false;
		}

		//This function constructs a FirmwareComponent, or indicates as error with an error code and human readable text.
		public static (bool success, FirmwareComponent firmwarecomponent, ManifestBuilderErrors? errorcode, string errorMessage) BuildComponent(IConfiguration configuration, string componentKey, bool useClientValidationRules)
		{
			//every piece of information needed for the FirmwareComponent must be in the componentSection
			try
			{
				//-------------
				//component type
				FirmwareComponents component;
				// A key that is not in COMPONENT_MAP fails before any section is read.
				if(!COMPONENT_MAP.TryGet(componentKey, out component))
				{
					return (false, null, ManifestBuilderErrors.InvalidComponentKey, $"componentKey: '{componentKey}' is not a valid member of FirmwareComponents");
				}

				//------------
				//version 
				var versionValuePair = GetValue(configuration, ManifestV1Constants.VERSIONS_SECTION, componentKey, true);
				// The version is read with valueRequired true, so a blank version fails in both
				// client and server mode.
				if(!versionValuePair.success)
				{
					return (false, null, versionValuePair.errorcode, versionValuePair.errorMessage);
				}

				var versionResponse = BuildVersion(versionValuePair.value);
				if(!versionResponse.success)
				{
					return (false, null, versionResponse.errorcode, versionResponse.errorMessage);
				}

				var version = versionResponse.version;

				//-------------
				//files
				var filenameValuePair = GetValue(configuration, ManifestV1Constants.FILES_SECTION, componentKey, useClientValidationRules);
				// The filename is required only under client rules. In server mode a blank or
				// absent value passes through as an empty string, because GetValue turns a null
				// section value into an empty one.
				if(!filenameValuePair.success)
				{
					return (false, null, filenameValuePair.errorcode, filenameValuePair.errorMessage);
				}
				var filename = filenameValuePair.value;

				//--------
				//checksum
				var checksumValuePair = GetValue(configuration, ManifestV1Constants.CHECKSUMS_SECTION, componentKey, useClientValidationRules);
				if(!checksumValuePair.success)
				{
					return (false, null, checksumValuePair.errorcode, checksumValuePair.errorMessage);
				}

				IImmutableList<byte> checksum = null;
				// Client rules already rejected a blank checksum in GetValue, so the empty-list
				// branch below is reached only in server mode. It yields an empty list, not null.
				if(!String.IsNullOrWhiteSpace(checksumValuePair.value))
				{
					// In either mode, a non-blank checksum must be exactly
					// SHA1CHECKSUM_BYTE_LENGTH bytes of hex, so a malformed one fails even on the
					// server.
					var checksumResponse = BuildChecksum(checksumValuePair.value, ManifestV1Constants.SHA1CHECKSUM_BYTE_LENGTH);
					if(!checksumResponse.success)
					{
						return (false, null, checksumResponse.errorcode, checksumResponse.errorMessage);
					}
					checksum = checksumResponse.checksum;
				} else {
					checksum = ImmutableList<byte>.Empty;
				}

				//------------
				//notes
				//not required
				var componentNotesPair = GetValue(configuration, ManifestV1Constants.NOTES_SECTION, componentKey, false);
				// Notes never fail the build. The lookup's success flag is ignored, and the null
				// value of a failed lookup becomes an empty string.
				string notes = componentNotesPair.value ?? "";

				//------------
				//force reload
				var forceReloadPair = GetValue(configuration, ManifestV1Constants.FORCE_RELOAD_SECTION, componentKey, useClientValidationRules);
				// Only client rules stop on a failed force-reload lookup; under server rules the
				// code falls through to the default of false below.
				if(useClientValidationRules && !forceReloadPair.success)
				{
					return (false, null, forceReloadPair.errorcode, forceReloadPair.errorMessage);
				}

				bool forceReload = false;
				// In server mode a failed lookup or an empty value keeps forceReload false.
				if(forceReloadPair.success && !String.IsNullOrWhiteSpace(forceReloadPair.value) && !bool.TryParse(forceReloadPair.value, out forceReload))
				{
					// Reached when a present, non-blank value is not a boolean, such as yes; this
					// fails in both modes.
					return (false, null, ManifestBuilderErrors.InvalidFormat, "The value for forcereload." + componentKey + " is invalid. Value: " + forceReloadPair.value);
				}

				//------------
				//DONE!
				return (true, new FirmwareComponent(component, version, filename, checksum, forceReload, notes), null, "");
			}
			catch(Exception e)
			{
				return (false, null, ManifestBuilderErrors.Exception, $"{e}.");
			}
		}

		//NOTE - function must not throw exceptions
		public static (bool success, IImmutableList<byte> checksum, ManifestBuilderErrors? errorcode, string errorMessage) BuildChecksum(string checksumString, int byteLength)
		{
			try
			{
				//WARNING!!!! -- String.Length is number of 'characters'. each character is 2 bytes, using unicode format!! We are converting each character from a hex character into a byte.

				//assert this is in a valid format
				if(String.IsNullOrWhiteSpace(checksumString) || checksumString.Length != (byteLength * 2))
				{
					(bool, IImmutableList<byte>, ManifestBuilderErrors?, string) result = (false, null, ManifestBuilderErrors.InvalidFormat, $"Was expecting {nameof(checksumString)} to contain the text representation of {byteLength} bytes, with 2 characters per byte. Received: '{checksumString}'");
					return result;
				}

				//create byte array
				List<byte> bytes = new List<byte>();
				// Each pass consumes two characters, so a byteLength of 20 needs 40 characters. At
				// i = 0 the text 3f becomes 0x3f, which Convert.ToByte in base 16 reads as 63,
				// because that base accepts the prefix.
				for(int i = 0; i < byteLength; i++)
				{
					string chars = "0x" + checksumString.Substring(i * 2, 2);
					try
					{
						bytes.Add(Convert.ToByte(chars, 16));
					}
					catch(Exception ex)
					{
						// The reported index counts bytes, not characters: a bad pair at
						// characters 4 and 5 is reported as byte 2.
						return (false, null, ManifestBuilderErrors.InvalidFormat, $"Encounted invalid characters at the {i} byte: '{chars}'. Ex: {ex}");
					}
				}

				// The bytes keep the order of the text, with the first pair first.
				return (true, ImmutableList<byte>.Create(bytes), null, String.Empty);
			}
			catch(Exception ex)
			{
				return (false, null, ManifestBuilderErrors.Exception, $"{ex}");
			}
		}

		//NOTE - this function must not thow exceptions
		public static (bool success, string value, ManifestBuilderErrors? errorcode, string errorMessage) GetValue(IConfiguration configuration, string sectionName, string componentKey, bool valueRequired)
		{
			if(configuration == null)
				throw new ArgumentNullException(nameof(configuration));

			if(String.IsNullOrWhiteSpace(sectionName))
				throw new ArgumentNullException(nameof(sectionName));

			if(String.IsNullOrWhiteSpace(componentKey))
				throw new ArgumentNullException(nameof(componentKey));

			try
			{
				//-----------
				//get the root section
				var rootSection = configuration.GetSection(sectionName);
				// The Microsoft configuration classes return an empty section rather than null for
				// an absent key. With them, a missing section or key shows up as an empty value,
				// which either fails the required check below or succeeds as an empty string.
				if(rootSection == null)
				{
					return (false, null, ManifestBuilderErrors.MissingSection, "The section '" + sectionName + "' could not be found.");
				}

				//-------------
				//get the inner and evaluate contents
				var componentSection = rootSection.GetSection(componentKey);
				if(componentSection == null)
				{
					return (false, null, ManifestBuilderErrors.MissingKey, "The key '" + componentKey + "' could not be found in section '" + sectionName + "'.");
				}

				// A null Value, as with an absent key or a section that only has children, becomes
				// an empty string, so a successful lookup never returns null.
				string value = componentSection.Value ?? "";

				// Only empty or whitespace-only values fail here. A value that is present but
				// unparseable is left for the caller to reject.
				if(valueRequired && String.IsNullOrWhiteSpace(value))
				{
					return (false, null, ManifestBuilderErrors.MissingReqiuredValue, sectionName + "." + componentKey + " contains no value.");
				}

				return (true, value, null, String.Empty);
			}
			catch(Exception ex)
			{
				return (false, null, ManifestBuilderErrors.Exception, $"{sectionName}.{componentKey} exception: {ex}.");
			}
		}

		//NOTE - this function must not throw exceptions
		public static (bool success, Version version, ManifestBuilderErrors? errorcode, string errorMessage) BuildVersion(string versionString)
		{
			try
			{
				// Blank input gets the same message as a wrong part count.
				if(String.IsNullOrWhiteSpace(versionString))
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "versionString: '" + versionString + "'. Was expecting A.B.C.D where A, B, C, D are numbers between 0 and 255");
				}

				String[] components = versionString.Split('.');
				// A wrong number of dots changes the part count: 1.2.3 gives 3 parts and 1.2.3.4.5
				// gives 5, and both are rejected. An empty part, as in 1..2.3, passes this check
				// but fails the byte parse below.
				if(components.Length != 4)
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "versionString: '" + versionString + "'. Was expecting A.B.C.D where A, B, C, D are numbers between 0 and 255");
				}

				byte majorVersionNumber;
				if(!byte.TryParse(components[0], out majorVersionNumber))
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "The Major version number must be a number between 0 and 255, but was '" + components[0] + "'");
				}

				byte minorVersionNumber;
				if(!byte.TryParse(components[1], out minorVersionNumber))
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "The Minor version number must be a number between 0 and 255, but was '" + components[1] + "'");
				}

				byte bugVersionNumber;
				if(!byte.TryParse(components[2], out bugVersionNumber))
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "The Bug version number must be a number between 0 and 255, but was '" + components[2] + "'");
				}

				byte buildVersionNumber;
				if(!byte.TryParse(components[3], out buildVersionNumber))
				{
					return (false, null, ManifestBuilderErrors.InvalidFormat, "The Build version number must be a number between 0 and 255, but was '" + components[3] + "'");
				}

				return (true, new Version(majorVersionNumber, minorVersionNumber, bugVersionNumber, buildVersionNumber), null, null);
			}
			catch(Exception ex)
			{
				return (false, null, ManifestBuilderErrors.Exception, $"{ex}.");
			}
		}

		//----------------
		//This maps from the string component names to FirmwareComponents. "Component names" are largely developer/maintence names, they are not GUI readable
		public static IImmutableDictionary<string, FirmwareComponents> COMPONENT_MAP = ImmutableDictionary<string, FirmwareComponents>.Create
		(
			//core_package
			"core_package", FirmwareComponents.Core,

			//touchscreen
			"touchscreen", FirmwareComponents.Touchscreen,

			//dsPicPersonality
			"dsPicPersonality", FirmwareComponents.PicPersonality,

			//D_LowerPRT
			"D_LowerPRT", FirmwareComponents.PicLowerPrtD,

			//E_UpperPRT
			"E_UpperPRT", FirmwareComponents.PicUpperPrtE,

			//G_EnvironmentEHP
			"G_EnvironmentEHP", FirmwareComponents.PicEnvEhpG,

			//H_FcoPRT
			"H_FcoPRT", FirmwareComponents.PicFcoPrtH,

			//I_GPIBInterface
			"I_GPIBInterface", FirmwareComponents.PicGpibI,

			//Q_PowerCtrl
			"Q_PowerCtrl", FirmwareComponents.PicPowerCtrlQ,

			//R_SuperchargerCtrl
			"R_SuperchargerCtrl", FirmwareComponents.PicSuperchargerCtrlR,

			//S_FcoPhaseFireCtrl
			"S_FcoPhaseFireCtrl", FirmwareComponents.PicFcoPhaseFireCtrlS,

			//J_ExtBox0
			"J_ExtBox0", FirmwareComponents.PicExtBox0J,

			//K_ExtBox1
			"K_ExtBox1", FirmwareComponents.PicExtBox1K,

			//L_ExtBox2
			"L_ExtBox2", FirmwareComponents.PicExtBox2L,

			//M_ExtBox3
			"M_ExtBox3", FirmwareComponents.PicExtBox3M
		);
	}
}
