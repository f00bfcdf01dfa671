/*
 * Outcome of validating a received response. The parameterless constructor builds a result with no
 * error detail; the other records a response validation error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseValidatorValidateResponse : ErrorResponse<DetailedError<MultiMailboxResponseValidatorValidateErrorCodes, string>>, IEquatable<MultiMailboxResponseValidatorValidateResponse>
    {
        public MultiMailboxResponseValidatorValidateResponse()
        {
        }

        public MultiMailboxResponseValidatorValidateResponse(MultiMailboxResponseValidatorValidateErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxResponseValidatorValidateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxResponseValidatorValidateResponse other) => base.Equals(other);
    }
}
