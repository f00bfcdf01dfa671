/*
 * Error keyed by MultiMailboxResponseErrorCodes whose detail is a
 * MultiMailboxRawErrorReceivedModel instead of a string, so the message, response header and
 * payload travel with the code. The detail may be null, and equality defers to DetailedError.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxRawErrorReceivedError : DetailedError<MultiMailboxResponseErrorCodes, MultiMailboxRawErrorReceivedModel?>, IEquatable<MultiMailboxRawErrorReceivedError?>
    {
        public MultiMailboxRawErrorReceivedError(MultiMailboxResponseErrorCodes code, MultiMailboxRawErrorReceivedModel? detail = null) : base(code, detail) { }

        public bool Equals(MultiMailboxRawErrorReceivedError? other)
        {
            return base.Equals(other);
        }
    }
}
