/*
 * The result type for configuration providers: it holds either a loaded IConfiguration or a
 * DetailedError that pairs a ConfigurationProviderErrors code with optional detail text.
 */
using Microsoft.Extensions.Configuration;
using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider
{
	//Extensions to DataResponse, specific for Configuration Providers
	public sealed class ConfigurationProviderResponse:
		DataResponse<IConfiguration, DetailedError<ConfigurationProviderErrors, string>>
	{
		public ConfigurationProviderResponse(IConfiguration configuration) :
			base (configuration) //success
		{
		}

		/// <summary>
		/// The detail text is null when only a code is given.
		/// </summary>
		public ConfigurationProviderResponse(ConfigurationProviderErrors errorCode) :
			base (new DetailedError<ConfigurationProviderErrors, string> (errorCode, null)) //failure
		{
		}

		public ConfigurationProviderResponse(ConfigurationProviderErrors errorCode, string errorDetail) :
			base (new DetailedError<ConfigurationProviderErrors, string> (errorCode, errorDetail)) //failure
		{
		}

		/// <summary>
		/// The detail is formatted with the invariant culture, so a format of "after {0} ms" with
		/// 1500 gives the same text on every machine.
		/// </summary>
		public ConfigurationProviderResponse(ConfigurationProviderErrors errorCode, string format, params object[] args) :
			base (new DetailedError<ConfigurationProviderErrors, string> (errorCode, string.Format (CultureInfo.InvariantCulture, format, args))) //failure
		{
		}
	}
}
