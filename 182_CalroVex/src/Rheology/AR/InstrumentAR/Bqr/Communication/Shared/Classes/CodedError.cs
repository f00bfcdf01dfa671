/*
 * An Error that carries one enum code, checked with ThrowIfNotMember when it is built, and
 * compares equal by that code alone. The hash is computed on first use and cached, which holds
 * because Code is only set in the constructor. The operators treat two nulls as equal and a null
 * and a non-null as unequal.
 */
using System;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public class CodedError<Tcode> : Error, IEquatable<CodedError<Tcode>> where Tcode : Enum {
        private int? _hashCode;

        public CodedError(Tcode code) : base() {
            Code = code.ThrowIfNotMember(nameof(code));
        }
        
        public Tcode Code { get; private set; }

        public bool Equals(CodedError<Tcode> other) {
            // Unequal hashes reject quickly, and the codes are then compared to rule out
            // collisions.
            return other is not null && GetHashCode().Equals(other.GetHashCode()) && Code.Equals(other.Code);
        }

        public override bool Equals(object obj) {
            return (obj is CodedError<Tcode> item) && Equals(item);
        }

        public override int GetHashCode() {
            return _hashCode ??= Code.GetHashCode();
        }
        
        public static bool operator ==(CodedError<Tcode> leftSide, CodedError<Tcode> rightSide) {
            return leftSide is not null 
                       ? leftSide.Equals(rightSide) 
                       : rightSide is null;
        }

        public static bool operator !=(CodedError<Tcode> leftSide, CodedError<Tcode> rightSide) {
            return !(leftSide == rightSide);
        }
    }
}
