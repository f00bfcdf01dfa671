/*
 * Outcome of a send that returns no data: either no error detail, or a send error code with an
 * optional message. The raw send result uses the same code type.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxSendResponse : ErrorResponse<DetailedError<MultiMailboxSendErrorCodes, string>>, IEquatable<MultiMailboxSendResponse>
    {
        public MultiMailboxSendResponse()
        {
        }

        public MultiMailboxSendResponse(MultiMailboxSendErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxSendErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxSendResponse other) => base.Equals(other);
    }
}
