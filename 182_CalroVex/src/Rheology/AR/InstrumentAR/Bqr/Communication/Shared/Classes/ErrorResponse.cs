/*
 * Base for responses with no payload, only success or an error. The parameterless constructor
 * means success, and the error constructor means failure; the private constructor drops any error
 * when ok is true. Two responses are equal when Ok matches and either both errors are null or
 * Error.Equals accepts the other's error, with a cached hash compared first.
 */
using System;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public abstract class ErrorResponse<Terror> : IEquatable<ErrorResponse<Terror>> 
            where Terror : Error {
        protected int? _hashCode;
        protected ErrorResponse() : this(true) { }
        protected ErrorResponse(Terror error) : this(false, error) { }
        private ErrorResponse(bool ok, Terror? error = default(Terror)) {
            Ok    = ok;
            Error = !ok ?  error : default(Terror);
        }

        public bool   Ok    { get; private set; }
        public Terror Error { get; private set; }

        public bool Equals(ErrorResponse<Terror> other) {
            // If this Error is null but the other's is not, the null-conditional yields null and
            // the ?? turns it into false.
            return other is not null && GetHashCode().Equals(other.GetHashCode())
                       && Ok.Equals(other.Ok) && (
                              (Error is not null || other.Error is not null) 
                                  ? Error?.Equals(other.Error) ?? false
                                  : true);
        }

        public override bool Equals(object obj) {
            return (obj is ErrorResponse<Terror> item) && Equals(item);
        }

        public override int GetHashCode() {
            return _hashCode ??= HashCodeHelper.Combine(Ok, Error);
        }

        public override string ToString() {
            return 
                "{ "+
            $"{nameof(Ok)}: {Ok}, "+
            $"{nameof(Error)}: {Error ?? default} " +
            "}";
        }
    }
}
