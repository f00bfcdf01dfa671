/*
 * Result of the response header factory's calculation: either a built response header, or a
 * detailed error with a calculation error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseHeaderFactoryCalculateResponse : DataResponse<MultiMailboxResponseHeader, DetailedError<MultiMailboxResponseHeaderFactoryCalculateErrorCodes, string>>, IEquatable<MultiMailboxResponseHeaderFactoryCalculateResponse>
    {
        public MultiMailboxResponseHeaderFactoryCalculateResponse(MultiMailboxResponseHeader header)
            : base (header)
        {
        }

        /// <summary>
        /// A null message is allowed, so only the error code is required.
        /// </summary>
        public MultiMailboxResponseHeaderFactoryCalculateResponse(MultiMailboxResponseHeaderFactoryCalculateErrorCodes errorCode, string errorMessage = null)
            : base (new DetailedError<MultiMailboxResponseHeaderFactoryCalculateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Typed equality defers to the base class comparison.
        /// </summary>
        public bool Equals(MultiMailboxResponseHeaderFactoryCalculateResponse other) => base.Equals(other);
    }
}
