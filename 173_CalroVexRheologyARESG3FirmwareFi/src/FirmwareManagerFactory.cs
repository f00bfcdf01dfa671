/*
 * Assembles a version-1 firmware manager by building a new object graph on every call. Each call
 * makes one time provider and one timeout helper factory and hands them to every component it
 * creates. On the configuration side, the manifest INI file and the database variable manager feed
 * a validator and a manifest builder through the manifest factory. On the transport side, an SSL
 * transport factory is set up for the given server, and the manager joins both sides with a
 * comparer, a local file provider and the firmware folder. The two overloads differ only in where
 * the database comes from: the constructor field or an argument checked for null.
 */
using System;
using System.Net;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager {
    public sealed class FirmwareManagerFactory : IFirmwareManagerFactory, IDisposable {

        #region Private Fields

        /// <summary>
        /// Database handle used by the overload that takes no database argument; it stays null when
        /// the parameterless constructor is used.
        /// </summary>
        private readonly ISuperTartDB _superTartDB = null;
        /// <summary>
        /// Set by Dispose; a second Dispose call finds it already true and changes nothing.
        /// </summary>
        private bool _isDisposed = false;

        #endregion

        #region Constuctor

        /// <summary>
        /// Rejects a null database at construction, so the field is never null when this
        /// constructor is used.
        /// </summary>
        public FirmwareManagerFactory(ISuperTartDB superTartDB) {
            _superTartDB = superTartDB ?? throw new ArgumentNullException(nameof(superTartDB));
        }
        
        /// <summary>
        /// Leaves the database unset, so the overload without a database argument passes null to
        /// SuperTartDBVariableManager; the other overload supplies the database on each call
        /// instead.
        /// </summary>
        public FirmwareManagerFactory() { 
            _superTartDB = null;
        }

        #endregion

        #region Build Methods

        /// <summary>
        /// Constructs the version 1
        /// </summary>
        /// <param name="manifestFilePath">The manifest file path.</param>
        /// <param name="firmwareFolderPath">The firmware folder path.</param>
        /// <param name="serverIPAddress">The server ip address.</param>
        /// <param name="serverPortNumber">The server port number.</param>
        /// <param name="validateServerCertificate">The validate server certificate.</param>
        /// <returns>An instance of a firmware manager.</returns>
        public IFirmwareManager BuildVersion1(string manifestFilePath, string firmwareFolderPath, IPAddress serverIPAddress,
            ushort serverPortNumber, bool validateServerCertificate) {
            // This clock and timeout helper factory are shared by every component built below, so
            // all timeouts inside one manager measure against the same time source.
            var timeProvider = new TimeProvider();
            var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            // Only the database configuration provider receives this variable manager, so it is
            // the only route from the manager to the database.
            var tartDBVariableMananger = new SuperTartDBVariableManager(_superTartDB, timeoutHelperFactory);
            var tartDBConfigurationProvider = new TartDBConfigurationProvider(tartDBVariableMananger, timeProvider, timeoutHelperFactory);
            var localFileProvider = new FileProvider();
            // Built from the manifest path; this provider and the database provider are the two
            // configuration sources given to the manifest factory.
            var iniFileConfigurationProvider = new IniFileConfigurationProvider(manifestFilePath, timeoutHelperFactory);

            var configurationValidator = new ConfigurationValidatorVersion1(timeoutHelperFactory);
            var manifestBuilder = new ManifestBuilderVersion1(timeoutHelperFactory);
            var manifestComparer = new ManifestComparerVersion1();
            // The manifest factory holds both configuration sources, the validator and the
            // builder, so the manager never sees configuration sources directly.
            var manifestFactory = new ManifestFactoryVersion1(iniFileConfigurationProvider, tartDBConfigurationProvider, configurationValidator, manifestBuilder, timeoutHelperFactory);

            // The server address, port and certificate-validation flag go only into the transport
            // factory; the manager receives factories rather than open connections.
            var firmwareSSLTransportFactory = new FirmwareSSLTransportFactory(serverIPAddress, serverPortNumber, validateServerCertificate, timeoutHelperFactory);
            var firmwareLinkFactory = new FirmwareLinkFactory(timeoutHelperFactory);

            var firmwareManager = new FirmwareManagerVersion1(firmwareSSLTransportFactory, firmwareLinkFactory, manifestFactory, manifestComparer, localFileProvider, firmwareFolderPath, timeoutHelperFactory);

            return firmwareManager;
        }


        /// <summary>
        /// Constructs the version 1
        /// </summary>
        /// <param name="manifestFilePath">The manifest file path.</param>
        /// <param name="firmwareFolderPath">The firmware folder path.</param>
        /// <param name="serverIPAddress">The server ip address.</param>
        /// <param name="serverPortNumber">The server port number.</param>
        /// <param name="validateServerCertificate">The validate server certificate.</param>
        /// <returns>An instance of a firmware manager.</returns>
        public IFirmwareManager BuildVersion1(ISuperTartDB superTartDB, string manifestFilePath, string firmwareFolderPath, IPAddress serverIPAddress,
            ushort serverPortNumber, bool validateServerCertificate) {
            // The null check runs before any component is built, so a null argument throws without
            // creating part of a manager.
            superTartDB = superTartDB ?? throw new ArgumentNullException(nameof(superTartDB));
            // From here on the steps match the other overload, using the argument instead of the
            // field.
            var timeProvider = new TimeProvider();
            var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            var tartDBVariableMananger = new SuperTartDBVariableManager(superTartDB, timeoutHelperFactory);
            var tartDBConfigurationProvider = new TartDBConfigurationProvider(tartDBVariableMananger, timeProvider, timeoutHelperFactory);
            var localFileProvider = new FileProvider();
            var iniFileConfigurationProvider = new IniFileConfigurationProvider(manifestFilePath, timeoutHelperFactory);
           
            var configurationValidator = new ConfigurationValidatorVersion1(timeoutHelperFactory);
            var manifestBuilder = new ManifestBuilderVersion1(timeoutHelperFactory);
            var manifestComparer = new ManifestComparerVersion1();
            var manifestFactory = new ManifestFactoryVersion1(iniFileConfigurationProvider, tartDBConfigurationProvider, configurationValidator, manifestBuilder, timeoutHelperFactory);

            var firmwareSSLTransportFactory = new FirmwareSSLTransportFactory(serverIPAddress, serverPortNumber, validateServerCertificate, timeoutHelperFactory);
            var firmwareLinkFactory = new FirmwareLinkFactory(timeoutHelperFactory);

            var firmwareManager = new FirmwareManagerVersion1(firmwareSSLTransportFactory, firmwareLinkFactory, manifestFactory, manifestComparer, localFileProvider, firmwareFolderPath, timeoutHelperFactory);

            return firmwareManager;
        }

        #endregion

        #region Dispose Methods


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only flips the flag; neither build method checks it, so building after disposal still
        /// returns a manager.
        /// </summary>
        private void Dispose(bool disposing) {
            if (!this._isDisposed) {
                this._isDisposed = true;
            }
        }

        #endregion
    }
}
