/*
 * Error value that pairs a MultiMailboxResponseErrorCodes code with an optional string message on
 * top of DetailedError; the typed Equals hands straight to the base comparison, so every equality
 * rule comes from DetailedError.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public class MultiMailboxErrorReceivedError : DetailedError<MultiMailboxResponseErrorCodes, string>, IEquatable<MultiMailboxErrorReceivedError?>
    {
        public MultiMailboxErrorReceivedError(MultiMailboxResponseErrorCodes code, string? message = null) : base(code, message) { }

        public bool Equals(MultiMailboxErrorReceivedError? other)
        {
            return base.Equals(other);
        }
    }
}
