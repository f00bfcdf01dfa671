using System;
using System.Net;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Connection options for FirmwareSSLTransport.
    /// </summary>
    public class FirmwareSSLTransportOptions : IEquatable<FirmwareSSLTransportOptions>
    {
        /// <summary>
        /// Initializes the FirmwareSSLTransportOptions.
        /// </summary>
        /// <param name="ipAddress">The instrument IP Address.</param>
        /// <param name="portNumber">The TCP Port used for firmware Transport communication.</param>
        /// <param name="validateServerCertificate">True if the server certificate should be validated.</param>
        public FirmwareSSLTransportOptions(IPAddress ipAddress,
                                           ushort portNumber,
                                           bool validateServerCertificate)
        {
            IPAddress = ipAddress;
            PortNumber = portNumber;
            ValidateServerCertificate = validateServerCertificate;
        }

        /// <summary>
        /// The IP Address of the instrument service.
        /// </summary>
        public IPAddress IPAddress { get; private set; }

        /// <summary>
        /// The TCP Port number used for communication between the host and the
        /// instrument service.
        /// </summary>
        public ushort PortNumber { get; private set; }

        /// <summary>
        /// True if the service server certificate should be validated.
        /// </summary>
        public bool ValidateServerCertificate { get; private set; }

        /// <inheritdoc/>
        public bool Equals(FirmwareSSLTransportOptions? other)
        {
            if (!(other is null))
            {
                if (GetHashCode().Equals(other.GetHashCode()))
                {
                    if ((IPAddress == null && other.IPAddress == null) ||
                        (IPAddress?.Equals(other.IPAddress) ?? false))
                    {
                        if (PortNumber.Equals(other.PortNumber))
                        {
                            return ValidateServerCertificate.Equals(other.ValidateServerCertificate);
                        }
                    }
                }
                return false;
            }
            return false;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            if (obj is FirmwareSSLTransportOptions otherProcedureStateResponse)
            {
                return Equals(otherProcedureStateResponse);
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(IPAddress,
                                                            PortNumber,
                                                            ValidateServerCertificate);

            return _hashCode.Value;
        }

        /// <summary>
        /// Compare two FirmwareSSLTransportOptions instances for equality.
        /// </summary>
        public static bool operator ==(FirmwareSSLTransportOptions? leftSide, FirmwareSSLTransportOptions? rightSide)
        {
            if (!(leftSide is null))
            {
                return leftSide.Equals(rightSide);
            }
            return rightSide is null;
        }

        /// <summary>
        /// Compare two FirmwareSSLTransportOptions instances for inequality.
        /// </summary>
        public static bool operator !=(FirmwareSSLTransportOptions? leftSide, FirmwareSSLTransportOptions? rightSide)
        {
            return !(leftSide == rightSide);
        }

        private int? _hashCode;
    }
}
