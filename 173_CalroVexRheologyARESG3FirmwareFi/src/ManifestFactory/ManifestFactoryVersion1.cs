using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder;
using IConfigurationProvider = CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.IConfigurationProvider;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory
{
    /// <summary>
    /// Build a <see cref="Manifest"/> object. This class uses a <see cref="IConfigurationProvider"/> instance to get the desired configuration, then validates it by passing
    /// it to a <see cref="IConfigurationValidator"/> instance, and if with the configuration is valid, it is passed to a <see cref="IManifestBuilder"/> instance to build the <see cref="Manifest"/>.
    /// </summary>
    public sealed class ManifestFactoryVersion1 : IManifestFactory, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Configuration provider used to get the client configuration.
        /// </summary>
        readonly IConfigurationProvider _clientConfigurationProvider;

        /// <summary>
        /// Configuration provider used to get the server configuration.
        /// </summary>
        readonly IConfigurationProvider _serverConfigurationProvider;

        /// <summary>
        /// Configuration validator used to validate client/server configurations.
        /// </summary>
        readonly IConfigurationValidator _configurationValidator;

        /// <summary>
        /// Builds a manifest from the configurations sent to it.
        /// </summary>
        readonly IManifestBuilder _manifestBuilder;

        /// <summary>
        /// Instance of a <see cref="TimeoutHelperFactory"/>.
        /// </summary>
        readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// Flag used to indicate if this instance has been disposed or not.
        /// </summary>
        bool _isDisposed = false;

        #endregion // Private Members

        #region Public Members and Constructor

        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="clientConfigurationProvider">Required. The configuration provider used to get the client configuration.</param>
        /// <param name="serverConfigurationProvider">Required. The configuration provider used to get the server configuration.</param>
        /// <param name="configurationValidator">Required. The configuration validator to use to validate the client and server configurations.</param>
        /// <param name="manifestBuilder">Required. The manifest builder to build the client and server manifests with.</param>
        /// <param name="timeoutHelperFactory">Required. Instance to a <see cref="TimeoutHelperFactory"/>.</param>
        public ManifestFactoryVersion1(IConfigurationProvider clientConfigurationProvider,
                                       IConfigurationProvider serverConfigurationProvider,
                                       IConfigurationValidator configurationValidator,
                                       IManifestBuilder manifestBuilder,
                                       ITimeoutHelperFactory timeoutHelperFactory)
        {
            _clientConfigurationProvider = clientConfigurationProvider ?? throw new ArgumentNullException(nameof(clientConfigurationProvider));
            _serverConfigurationProvider = serverConfigurationProvider ?? throw new ArgumentNullException(nameof(serverConfigurationProvider));
            _configurationValidator = configurationValidator ?? throw new ArgumentNullException(nameof(configurationValidator));
            _manifestBuilder = manifestBuilder  ?? throw new ArgumentNullException(nameof(manifestBuilder));
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// Get the client manifest. 
        /// </summary>
        /// <param name="timeoutMs">number of milliseconds to wait for function to complete. Must be greater than or equal to 0, or <see cref="Timeout.Infinite"/>.</param>
        /// <param name="cancellationToken">A cancellation token to cancel task.</param>
        /// <returns><see cref="ManifestFactoryResponse"/></returns>
        public async Task<ManifestFactoryResponse> GetClientManifestAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                // One timeout helper covers the whole sequence, and each awaited step gets only
                // the time that is left, so the total time stays within timeoutMs.
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Get client configuration.
                var configurationProviderResponse = await _clientConfigurationProvider.GetConfigurationAsync(timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                // The failure detail from the provider is copied into the message as "Code: x,
                // Detail: 'y'", while the returned code only names which stage failed.
                if (!configurationProviderResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ConfigurationProvider, "{0}: {1}, {2}: '{3}'", nameof(configurationProviderResponse.Error.Code), configurationProviderResponse.Error.Code, nameof(configurationProviderResponse.Error.Detail), configurationProviderResponse.Error.Detail);
                }
                var clientConfiguration = configurationProviderResponse.Data;

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Validate the client configuration.
                var configurationValidatorResponse = await _configurationValidator.ValidateConfigurationAsync(clientConfiguration, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                // A configuration that fails validation is never passed to the builder.
                if (!configurationValidatorResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ConfigurationValidator, "{0}: {1}, {2}: '{3}'", nameof(configurationValidatorResponse.Error.Code), configurationValidatorResponse.Error.Code, nameof(configurationValidatorResponse.Error.Detail), configurationValidatorResponse.Error.Detail);
                }

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Build the client manifest.
                var manifestBuilderResponse = _manifestBuilder.BuildClientManifest(clientConfiguration);
                if (!manifestBuilderResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ManifestBuilder, "{0}: {1}, {2}: '{3}'", nameof(manifestBuilderResponse.Error.Code), manifestBuilderResponse.Error.Code, nameof(manifestBuilderResponse.Error.Detail), manifestBuilderResponse.Error.Detail);
                }
                return new ManifestFactoryResponse(manifestBuilderResponse.Data);
            }
            catch (TimeoutException timeoutException)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Timeout, $"{timeoutException}");
            }
            catch (OperationCanceledException operationCanceled)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Cancelled, $"{operationCanceled}");
            }
            catch (Exception ex)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Get the server manifest.
        /// </summary>
        /// <param name="timeoutMs">number of milliseconds to wait for function to complete. Must be greater than or equal to 0, or <see cref="Timeout.Infinite"/>.</param>
        /// <param name="cancellationToken">A cancellation token to cancel task.</param>
        /// <returns><see cref="ManifestFactoryResponse"/></returns>
        public async Task<ManifestFactoryResponse> GetServerManifestAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                // This mirrors GetClientManifestAsync but uses the server provider and builder.
                // The validator is shared, so both configurations must pass the same rules.
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Get server configuration.
                var configurationProviderResponse = await _serverConfigurationProvider.GetConfigurationAsync(timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                if (!configurationProviderResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ConfigurationProvider, "{0}: {1}, {2}: '{3}'", nameof(configurationProviderResponse.Error.Code), configurationProviderResponse.Error.Code, nameof(configurationProviderResponse.Error.Detail), configurationProviderResponse.Error.Detail);
                }
                var serverConfiguration = configurationProviderResponse.Data;

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Validate the server configuration.
                var configurationValidatorResponse = await _configurationValidator.ValidateConfigurationAsync(serverConfiguration, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                if (!configurationValidatorResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ConfigurationValidator, "{0}: {1}, {2}: '{3}'", nameof(configurationValidatorResponse.Error.Code), configurationValidatorResponse.Error.Code, nameof(configurationValidatorResponse.Error.Detail), configurationValidatorResponse.Error.Detail);
                }

                // Check if caller wanted to cancel.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Build the server manifest.
                var manifestBuilderResponse = _manifestBuilder.BuildServerManifest(serverConfiguration);
                // Builder failures are reported with the same "Code: x, Detail: 'y'" layout as the
                // other stages.
                if (!manifestBuilderResponse.Ok)
                {
                    return new ManifestFactoryResponse(ManifestFactoryErrors.ManifestBuilder, "{0}: {1}, {2}: '{3}'", nameof(manifestBuilderResponse.Error.Code), manifestBuilderResponse.Error.Code, nameof(manifestBuilderResponse.Error.Detail), manifestBuilderResponse.Error.Detail);
                }
                return new ManifestFactoryResponse(manifestBuilderResponse.Data);
            }
            catch (TimeoutException timeoutException)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Timeout, $"{timeoutException}");
            }
            catch (OperationCanceledException operationCanceled)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Cancelled, $"{operationCanceled}");
            }
            catch (Exception ex)
            {
                return new ManifestFactoryResponse(ManifestFactoryErrors.Exception, $"{ex}");
            }
        }

        #endregion // Public Members and Constructor

        #region Disposable

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // The instance owns no resources, so disposing only sets the flag. None of the methods
            // check it, so the instance can still be used after Dispose.
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }

        #endregion // Disposable
    }
}
