using System;
using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Error code returned by firmware Transport.
    /// </summary>
    public enum FirmwareTransportErrorCodes
    {
        /// <summary>
        /// The IP Address is not valid.
        /// </summary>
        InvalidIPAddress,
        /// <summary>
        /// The Port is not valid.
        /// </summary>
        InvalidPortNumber,
        /// <summary>
        /// The connection options are invalid.
        /// </summary>
        InvalidOptions,
        /// <summary>
        /// Attempt to connect but connection already made.
        /// </summary>
        AlreadyConnected,
        /// <summary>
        /// Connection not made.
        /// </summary>
        NotConnected,
        /// <summary>
        /// Exception thrown during Connect or Disconnect.
        /// </summary>
        Exception,
        /// <summary>
        /// Timeout during operation.
        /// </summary>
        Timeout,
        /// <summary>
        /// The operation was cancelled.
        /// </summary>
        Cancelled,
        /// <summary>
        /// The operation faulted.
        /// </summary>
        Faulted,
        /// <summary>
        /// Exceeded max retry count.
        /// </summary>
        MaxRetriesReached,

    }

    /// <summary>
    /// Represent the data response from firmware Transport.
    /// </summary>
    /// <remarks>
    /// To detect success or error, use the <see cref="Response.Response{T}.Ok"/> property.
    /// If successful, <see cref="DataResponse{TData, TError}.Data"/> property will contain
    /// data returned from the API call.
    /// If it fails, the <see cref="Response.Response{T}.Ok"/> property will be false,
    /// and the <see cref="Response.ErrorResponse{TError}.Error"/> property will contain the
    /// error returned from the API call.
    /// </remarks>
    /// <typeparam name="Tdata">The type of the data associated with the status code.</typeparam> 
    public sealed class FirmwareTransportDataResponse<Tdata> : 
        DataResponse<Tdata, DetailedError<FirmwareTransportErrorCodes, string>>
    {
        /// <inheritdoc/>
        public FirmwareTransportDataResponse(Tdata data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportDataResponse class.
        /// </summary>
        public FirmwareTransportDataResponse(FirmwareTransportErrorCodes errorCode)
            : base(new DetailedError<FirmwareTransportErrorCodes, string>(errorCode, null))
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportDataResponse class.
        /// </summary>
        public FirmwareTransportDataResponse(FirmwareTransportErrorCodes errorCode, string errorDetail)
            : base(new DetailedError<FirmwareTransportErrorCodes, string>(errorCode, errorDetail))
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportDataResponse class.
        /// </summary>
        public FirmwareTransportDataResponse(FirmwareTransportErrorCodes errorCode, string format, params object[] args)
            : base(new DetailedError<FirmwareTransportErrorCodes, string>(errorCode,
                                                                           string.Format(CultureInfo.InvariantCulture,
                                                                                         format, args)))
        {
        }
    }
}
