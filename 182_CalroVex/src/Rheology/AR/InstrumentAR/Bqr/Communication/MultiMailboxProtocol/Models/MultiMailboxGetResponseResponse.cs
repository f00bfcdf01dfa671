/*
 * Result of getting a response: it holds either the response data or a detailed error made of an
 * error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxGetResponseResponse : DataResponse<MultiMailboxGetResponseResponseData, DetailedError<MultiMailboxGetResponseErrorCodes, string>>, IEquatable<MultiMailboxGetResponseResponse>
    {
        public MultiMailboxGetResponseResponse(MultiMailboxGetResponseResponseData data)
            : base(data)
        {
        }

        /// <summary>
        /// errorMessage defaults to null, so an error code alone is enough to build a failure
        /// result.
        /// </summary>
        public MultiMailboxGetResponseResponse(MultiMailboxGetResponseErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxGetResponseErrorCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Typed equality defers entirely to the base class comparison; this class adds no fields
        /// of its own.
        /// </summary>
        public bool Equals(MultiMailboxGetResponseResponse other) => base.Equals(other);
    }
}
