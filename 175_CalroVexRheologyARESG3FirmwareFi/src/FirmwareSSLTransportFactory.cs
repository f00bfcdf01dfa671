using System;
using System.Net;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Create a FirmwareTransport
    /// </summary>
    public sealed class FirmwareSSLTransportFactory : IFirmwareTransportFactory
    {
        private readonly IPAddress _serverIPAddress;
        private readonly ushort _serverPortNumber;
        private readonly bool _validateServerCertificate;
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// The firmware service factory initializer.
        /// </summary>
        /// <param name="serverIPAddress">The instrument IP Address.</param>
        /// <param name="serverPortNumber">The TCP Port used for serial Transport communication.</param>
        /// <param name="validateServerCertificate">True if the server certificate should be validated.</param>
        /// <param name="timeoutHelperFactory">Factory to create timeout helpers.</param>
        public FirmwareSSLTransportFactory(IPAddress serverIPAddress,
                                           ushort serverPortNumber,
                                           bool validateServerCertificate,
                                           ITimeoutHelperFactory timeoutHelperFactory)
        {
            _serverIPAddress = serverIPAddress ?? throw new ArgumentNullException(nameof(serverIPAddress));
            _serverPortNumber = serverPortNumber;
            _validateServerCertificate = validateServerCertificate;
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// Create an <see cref="IFirmwareTransport"/>
        /// </summary>
        /// <returns>A new <see cref="IFirmwareTransport"/>.</returns>
        public IFirmwareTransport Create()
        {
            FirmwareSSLTransportOptions connectionOption = new FirmwareSSLTransportOptions(_serverIPAddress,
                                                                                           _serverPortNumber,
                                                                                           _validateServerCertificate);

            FirmwareSSLTransport firmwareTransport = new FirmwareSSLTransport(_timeoutHelperFactory);
            firmwareTransport.SetConnectOptions(connectionOption);
            return firmwareTransport;
        }
    }
}
