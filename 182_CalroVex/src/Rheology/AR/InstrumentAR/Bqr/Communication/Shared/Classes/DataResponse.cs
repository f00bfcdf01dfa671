/*
 * Base for responses that hold an Ok flag together with either data or an error. The constructors
 * clear whichever side does not match Ok unless allowBoth is set. Equality needs Ok, Data and
 * Error to match under the default comparers, and the combined hash is cached on first use.
 * ToString prints byte-list data through ToHex.
 */
using System;

using Immutable2;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public abstract partial class DataResponse<Tdata, Terror> : IEquatable<DataResponse<Tdata, Terror>> 
            where Terror : Error {
        protected int? _hashCode;

        protected DataResponse(Tdata      data)  : this(true,  data, default(Terror)) { }
        protected DataResponse(Terror error) : this(false, default(Tdata), error) { }
        protected DataResponse(bool ok, Tdata? data, Terror error) : this(ok, data, error, false) { }
        protected DataResponse(bool ok, Tdata? data, Terror error, bool allowBoth) {
            Ok    = ok;
            // Example: ok false, allowBoth false, data given, so Data becomes default(Tdata) and
            // only Error is kept.
            Data  = ok || allowBoth ? data : default(Tdata);
            Error = !ok || allowBoth ? error : default(Terror);
        }

        public bool   Ok    { get; }
        public Tdata  Data  { get; }
        public Terror Error { get; private set; }

        public bool Equals(DataResponse<Tdata, Terror> other) {
            return other is not null && GetHashCode().Equals(other.GetHashCode())
                       && Ok.Equals(other.Ok)
                       && System.Collections.Generic.EqualityComparer<Tdata>.Default.Equals(Data, other.Data)
                       && System.Collections.Generic.EqualityComparer<Terror>.Default.Equals(Error, other.Error);
        }

        public override bool Equals(object obj) {
            return (obj is DataResponse<Tdata, Terror> item) && Equals(item);
        }

        public override int GetHashCode() {
            // Combined once and reused by later calls and by Equals.
            return _hashCode ??= HashCodeHelper.Combine(Ok, Data, Error);
        }

        public override string ToString() {
            // The check is on the exact declared type, so only a Tdata of IImmutableList<byte> is
            // printed as hex. The cast goes through object because a generic Tdata cannot be cast
            // to the list directly.
            var data = (typeof(Tdata) == typeof(IImmutableList<byte>)) 
                           ? ((IImmutableList<byte>) ((object) Data)).ToHex(100) 
                           : (Data?.ToString() ?? "<null>");
            return $"{{ {nameof(Ok)}: {Ok}, {nameof(Data)}: {data}, {nameof(Error)}: {Error?.ToString() ?? "<null>"} }}";
        }
    }
}
