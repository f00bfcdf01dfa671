/*
 * Wraps a single value so that two responses compare equal when their values do. The hash of Value
 * is cached on first use and checked before the default comparer runs. The operators add null
 * handling: two nulls are equal, and one null against a value is not.
 */
using System;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models {
    public sealed partial class TouchscreenValueResponse<T> : IEquatable<TouchscreenValueResponse<T>> {
        private int? _hashCode;
        
        public TouchscreenValueResponse(T value) {
            Value = value;
        }
        
        public T    Value { get; private set; }

        public bool Equals(TouchscreenValueResponse<T> other) {
            // Equal values are expected to give equal hashes, so the hash check only rejects early
            // and the comparer makes the final decision.
            return other is not null && GetHashCode().Equals(other.GetHashCode())
                       && System.Collections.Generic.EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override bool Equals(object obj) {
            return (obj is TouchscreenValueResponse<T> item) && Equals(item);
        }

        public override int GetHashCode() {
            // Value is only set in the constructor, so the cached hash matches it.
            return _hashCode ??= HashCodeHelper.Combine(Value);
        }

        public static bool operator ==(TouchscreenValueResponse<T> leftSide, TouchscreenValueResponse<T> rightSide) {
            return leftSide is not null 
                       ? leftSide.Equals(rightSide) 
                       : rightSide is null;
        }

        public static bool operator !=(TouchscreenValueResponse<T> leftSide, TouchscreenValueResponse<T> rightSide) {
            return !(leftSide == rightSide);
        }
    }
}
