/*
 * Holds the outcome of one GetRheoGuideDtoBundle request. It is either a success that carries a
 * model or a failure that carries an error. Instances compare by value over Ok, Data and Error,
 * and the hash is cached after its first computation. The public constructors fix which fields are
 * set, so the equality checks only ever see those two shapes.
 */
using System;

using Immutable2;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    public sealed class GetRheoGuideDtoBundleActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<GetRheoGuideDtoBundleActionResponse>
    {
        #region Instance Fields

        /// <summary>
        /// Filled on the first GetHashCode call and reused afterwards. The properties have private
        /// setters assigned only in the constructor.
        /// </summary>
        private int? _hashCode;

        #endregion Instance Fields

        #region Instance Properties

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        public bool Ok { get; private set; }

        #endregion Instance Properties

        #region Constructors

        public GetRheoGuideDtoBundleActionResponse(IRequestActionModel data)
            : this(true, data, null)
        {
        }

        public GetRheoGuideDtoBundleActionResponse(IRequestActionError error)
            : this(false, null, error)
        {
        }

        /// <summary>
        /// Ok=true always pairs with a null Error, and Ok=false with a null Data, because only the
        /// two public constructors call this one.
        /// </summary>
        private GetRheoGuideDtoBundleActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        #endregion Constructors

        #region Instance Methods

        public bool Equals(GetRheoGuideDtoBundleActionResponse other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares hashes first as a quick reject: different hashes return false at once.
            // Matching hashes still go through the field checks below, since a hash collision
            // alone proves nothing.
            if (!GetHashCode().Equals(other.GetHashCode()))
            {
                return false;
            }

            if (!Ok.Equals(other.Ok))
            {
                return false;
            }

            // Two null Data values count as equal. If only this Data is null, the null-conditional
            // yields null, which becomes false and rejects.
            if (!((Data == null && other.Data == null) || (Data?.Equals(other.Data) ?? false)))
            {
                return false;
            }

            return (Error == null && other.Error == null) || (Error?.Equals(other.Error) ?? false);
        }

        /// <summary>
        /// Any other implementation of IRequestActionResponse compares unequal, even with identical
        /// Ok, Data and Error.
        /// </summary>
        public bool Equals(IRequestActionResponse obj) => obj is GetRheoGuideDtoBundleActionResponse other && Equals(other);

        public override bool Equals(object obj) => obj is GetRheoGuideDtoBundleActionResponse other && Equals(other);

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Ok, Data, Error);
            return _hashCode.Value;
        }

        #endregion Instance Methods

        #region Operators

        /// <summary>
        /// A null left side equals only a null right side, so Equals is never called on null.
        /// </summary>
        public static bool operator ==(GetRheoGuideDtoBundleActionResponse leftSide, GetRheoGuideDtoBundleActionResponse rightSide) => leftSide is null ? rightSide is null : leftSide.Equals(rightSide);

        public static bool operator !=(GetRheoGuideDtoBundleActionResponse leftSide, GetRheoGuideDtoBundleActionResponse rightSide) => !(leftSide == rightSide);

        #endregion Operators
    }
}
