using Immutable2;
using Microsoft.Extensions.Configuration;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator
{
    /// <summary>
    /// Response for <see cref="IConfigurationValidator.ValidateConfigurationAsync(IConfiguration, int, System.Threading.CancellationToken)"/>
    /// </summary>
    public sealed class ConfigurationValidatorResponse : ErrorResponse<DetailedError<ConfigurationValidatorErrors, string>>
    {
        /// <summary>
        /// Successful response.
        /// </summary>
        public static readonly ConfigurationValidatorResponse SUCCESS = new ConfigurationValidatorResponse();

        /// <summary>
        /// Construct OK response.
        /// </summary>
        public ConfigurationValidatorResponse()
        { }

        /// <summary>
        /// Construct error response with no detailed information.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public ConfigurationValidatorResponse(ConfigurationValidatorErrors errorCode) :
            base(new DetailedError<ConfigurationValidatorErrors, string>(errorCode, null))
        { }

        /// <summary>
        /// Construct error response with an error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        public ConfigurationValidatorResponse(ConfigurationValidatorErrors errorCode, string errorMessage) :
            base(new DetailedError<ConfigurationValidatorErrors, string>(errorCode, errorMessage))
        { }
    }
}
