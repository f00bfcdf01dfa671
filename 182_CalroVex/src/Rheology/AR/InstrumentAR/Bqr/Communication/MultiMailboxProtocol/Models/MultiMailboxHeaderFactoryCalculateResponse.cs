/*
 * Result of calculating a header: on success it holds a MultiMailboxHeader, on failure a
 * DetailedError with a MultiMailboxHeaderFactoryCalculateErrorCodes code and an optional message.
 * Equality is left to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxHeaderFactoryCalculateResponse : DataResponse<MultiMailboxHeader, DetailedError<MultiMailboxHeaderFactoryCalculateErrorCodes, string>>, IEquatable<MultiMailboxHeaderFactoryCalculateResponse>
    {
        public MultiMailboxHeaderFactoryCalculateResponse(MultiMailboxMessageHeader data) : base(data) { }

        /// <summary>
        /// Failure path: the code and message are wrapped in a new DetailedError before they reach
        /// the base, so callers pass only the raw values. A missing message stays null.
        /// </summary>
        public MultiMailboxHeaderFactoryCalculateResponse(MultiMailboxHeaderFactoryCalculateErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxHeaderFactoryCalculateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxHeaderFactoryCalculateResponse? other)
        {
            return base.Equals(other);
        }
    }
}
