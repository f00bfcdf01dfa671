/*
 * Outcome of validating an outgoing message. The parameterless constructor carries no error
 * detail; the other carries a validation error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageValidatorValidateResponse : ErrorResponse<DetailedError<MultiMailboxMessageValidatorValidateErrorCodes, string>>, IEquatable<MultiMailboxMessageValidatorValidateResponse>
    {
        public MultiMailboxMessageValidatorValidateResponse()
        {
        }

        public MultiMailboxMessageValidatorValidateResponse(MultiMailboxMessageValidatorValidateErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxMessageValidatorValidateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Typed equality is left to the base class comparison.
        /// </summary>
        public bool Equals(MultiMailboxMessageValidatorValidateResponse other) => base.Equals(other);
    }
}
