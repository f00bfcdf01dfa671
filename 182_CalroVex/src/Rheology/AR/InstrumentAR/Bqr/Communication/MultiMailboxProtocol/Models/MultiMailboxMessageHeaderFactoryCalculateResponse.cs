/*
 * Result of calculating a MultiMailboxMessageHeader: either the calculated header or a
 * DetailedError keyed by MultiMailboxMessageHeaderFactoryCalculateErrorCodes with an optional
 * message. Equality is delegated to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageHeaderFactoryCalculateResponse : DataResponse<MultiMailboxMessageHeader, DetailedError<MultiMailboxMessageHeaderFactoryCalculateErrorCodes, string>>, IEquatable<MultiMailboxMessageHeaderFactoryCalculateResponse>
    {
        public MultiMailboxMessageHeaderFactoryCalculateResponse(MultiMailboxMessageHeader data) : base(data) { }

        /// <summary>
        /// Error path: the code and message become a DetailedError inside this constructor, so the
        /// response holds either a header or this error, depending on which constructor built it.
        /// </summary>
        public MultiMailboxMessageHeaderFactoryCalculateResponse(MultiMailboxMessageHeaderFactoryCalculateErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxMessageHeaderFactoryCalculateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxMessageHeaderFactoryCalculateResponse? other)
        {
            return base.Equals(other);
        }
    }
}
