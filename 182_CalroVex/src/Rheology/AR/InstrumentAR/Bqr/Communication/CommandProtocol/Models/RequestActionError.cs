/*
 * Holds an error code and a detail message as a value whose equality and hash depend on both
 * fields. Two errors with the same code and text are therefore equal. The setters are private, so
 * both fields stay fixed after construction.
 */
using System.Collections.Generic;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
    public class RequestActionError : IRequestActionError
    {
        public RequestActionError(ErrorCodesEnum code, string detail)
        {
            this.ErrorCode = code;
            this.ErrorMessage = detail;
        }

        public ErrorCodesEnum ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        public override bool Equals(object? obj)
        {
            // The message is compared with string ==, which is ordinal and case-sensitive, so
            // "Timeout" and "timeout" count as different errors.
            return obj is RequestActionError other &&
                this.ErrorCode == other.ErrorCode &&
                this.ErrorMessage == other.ErrorMessage;
        }

        public override int GetHashCode()
        {
            int hashCode = 442416104;
            hashCode = hashCode * -1521134295 + this.ErrorCode.GetHashCode();
            // EqualityComparer<string>.Default gives 0 for a null message instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.ErrorMessage);

            return hashCode;
        }
    }
}
