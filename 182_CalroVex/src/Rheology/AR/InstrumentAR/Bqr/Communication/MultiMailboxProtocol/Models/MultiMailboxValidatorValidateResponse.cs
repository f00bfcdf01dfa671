/*
 * Outcome of a multi-mailbox validation. The parameterless constructor carries no error detail,
 * while the other holds a validator error code and an optional message that defaults to null.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxValidatorValidateResponse : ErrorResponse<DetailedError<MultiMailboxValidatorValidateErrorCodes, string>>, IEquatable<MultiMailboxValidatorValidateResponse>
    {
        public MultiMailboxValidatorValidateResponse()
        {
        }

        public MultiMailboxValidatorValidateResponse(MultiMailboxValidatorValidateErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxValidatorValidateErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxValidatorValidateResponse other) => base.Equals(other);
    }
}
