/*
 * Result of a raw send: on success it carries the response data, and on failure it carries an
 * error code and a message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxRawSendResponse : DataResponse<MultiMailboxRawSendResponseData, DetailedError<MultiMailboxSendErrorCodes, string>>, IEquatable<MultiMailboxRawSendResponse>
    {
        public MultiMailboxRawSendResponse(MultiMailboxRawSendResponseData data)
            : base (data)
        {
        }

        /// <summary>
        /// Unlike the other response types here, the failure constructor also keeps data, so a
        /// failed send can still return whatever data it holds.
        /// </summary>
        public MultiMailboxRawSendResponse(MultiMailboxSendErrorCodes errorCode, string errorMessage, MultiMailboxRawSendResponseData data)
            : base (false, data, new DetailedError<MultiMailboxSendErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxRawSendResponse other) => base.Equals(other);
    }
}
