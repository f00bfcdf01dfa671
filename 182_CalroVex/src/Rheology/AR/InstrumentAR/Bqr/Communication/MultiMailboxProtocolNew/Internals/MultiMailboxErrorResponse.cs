/*
 * Outcome of a validation step. It is either no error, or a DetailedError with a
 * MultiMailboxStatusCodes value and an optional message. MultiMailboxValidator returns the shared
 * SUCCESS instance when every check passes.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public sealed class MultiMailboxErrorResponse : ErrorResponse<DetailedError<MultiMailboxStatusCodes, string>>, IEquatable<MultiMailboxErrorResponse>
    {
        /// <summary>
        /// This single shared instance is built with no error. The validators return it for every
        /// success.
        /// </summary>
        public static readonly MultiMailboxErrorResponse SUCCESS = new MultiMailboxErrorResponse();

        public MultiMailboxErrorResponse()
        {
        }

        public MultiMailboxErrorResponse(MultiMailboxStatusCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxErrorResponse other)
        {
            return base.Equals(other);
        }
    }
}
