/*
 * Holds an immutable error code and optional message, with value equality over both and a way to
 * derive a copy with extra message text.
 */
using System;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes
{
    public sealed class ErrorCodeDetails : IEquatable<ErrorCodeDetails>, IRequestActionError
    {
        public ErrorCodeDetails(ErrorCodesEnum code, string message = null)
        {
            ErrorCode = code;
            ErrorMessage = message;
        }

        #region Properties

        public ErrorCodesEnum ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Cached hash codes are compared first as a quick reject; messages then match if both are
        /// null or equal ordinally.
        /// </summary>
        public bool Equals(ErrorCodeDetails other) =>
            (object)other != null &&
            GetHashCode().Equals(other.GetHashCode()) &&
            ErrorCode.Equals(other.ErrorCode) &&
            (
                ((ErrorMessage == null) && (other.ErrorMessage == null))
                ||
                ((ErrorMessage != null) && (ErrorMessage.Equals(other.ErrorMessage)))
            );

        public override bool Equals(object obj) => obj is ErrorCodeDetails val && Equals(val);

        /// <summary>
        /// Cache lasts the object's lifetime, as both inputs are set only in the constructor.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode() => _hashCode ?? (_hashCode = HashCodeHelper.Combine(ErrorCode, ErrorMessage)).Value;

        /// <summary>
        /// Casting to object keeps the null checks from recursing into this operator.
        /// </summary>
        public static bool operator ==(ErrorCodeDetails leftSide, ErrorCodeDetails rightSide) =>
            (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);

        public static bool operator !=(ErrorCodeDetails leftSide, ErrorCodeDetails rightSide) => !(leftSide == rightSide);

        /// <summary>
        /// Returns a new instance; a null message counts as empty, so appending "x" gives " x".
        /// </summary>
        public ErrorCodeDetails AppendToErrorMessage(string additionalMessage) => new ErrorCodeDetails(ErrorCode, ErrorMessage + " " + additionalMessage);

        #endregion Properties
    }
}
