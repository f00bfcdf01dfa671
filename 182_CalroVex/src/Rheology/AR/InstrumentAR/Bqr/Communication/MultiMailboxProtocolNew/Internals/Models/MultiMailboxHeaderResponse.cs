/*
 * Response holding either a MultiMailboxHeader or a DetailedError keyed by
 * MultiMailboxStatusCodes. The typed Equals defers entirely to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models
{
    public sealed class MultiMailboxHeaderResponse : DataResponse<MultiMailboxHeader, DetailedError<MultiMailboxStatusCodes, string>>, IEquatable<MultiMailboxHeaderResponse?>
    {
        public MultiMailboxHeaderResponse(MultiMailboxHeader header) : base(header) { }

        /// <summary>
        /// Error form: it always needs a message and wraps it together with the status code in a
        /// new DetailedError.
        /// </summary>
        public MultiMailboxHeaderResponse(MultiMailboxStatusCodes errorCode, string errorMessage) : base(new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxHeaderResponse? other)
        {
            return base.Equals(other);
        }
    }
}
