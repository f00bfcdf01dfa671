/*
 * An Error made of an enum code, checked to be a defined member, and an optional detail of any
 * type. Two instances are equal when the code and the detail both match under the default
 * comparer, with a cached combined hash checked first as a quick reject. The == and != operators
 * add null handling on top of Equals. ToString quotes both parts and writes <null> for a missing
 * detail.
 */
using System;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public partial class DetailedError<Tcode, Tdetail> : Error, IEquatable<DetailedError<Tcode, Tdetail>> where Tcode : Enum {
        private int? _hashCode;

        public DetailedError(
                      Tcode  code,
            Tdetail? detail = default
            ) :
                base() {
            Code   = code.ThrowIfNotMember(nameof(code));
            // The detail may be left as default, which for a reference type is null.
            Detail = detail;
        }
        
        public Tcode Code { get; private set; }
        public Tdetail Detail { get; private set; }

        public bool Equals(DetailedError<Tcode, Tdetail> other) {
            return other is not null && GetHashCode().Equals(other.GetHashCode())
                       && Code.Equals(other.Code)
                       && System.Collections.Generic.EqualityComparer<Tdetail>.Default.Equals(Detail, other.Detail);
        }

        public override bool Equals(object obj) {
            return (obj is DetailedError<Tcode, Tdetail> item) && Equals(item);
        }

        public override int GetHashCode() {
            // Computed on first call; Code and Detail have private setters and are only assigned
            // in the constructor.
            return _hashCode ??= HashCodeHelper.Combine(Code, Detail);
        }

        public static bool operator ==(DetailedError<Tcode, Tdetail> leftSide, DetailedError<Tcode, Tdetail> rightSide) {
            // null == null gives true, null == x gives false, and otherwise the left side's Equals
            // decides.
            return leftSide is not null 
                       ? leftSide.Equals(rightSide) 
                       : rightSide is null;
        }

        public static bool operator !=(DetailedError<Tcode, Tdetail> leftSide, DetailedError<Tcode, Tdetail> rightSide) {
            return !(leftSide == rightSide);
        }

        public override string ToString() {
            // Example: code Timeout with no detail prints { Code: 'Timeout', Detail: '<null>' }.
            return 
                "{ "+
            $"{nameof(Code)}: '{Code}', "+
            $"Detail: '{Detail?.ToString() ?? "<null>"}' }}";
        }
    }
}
