/*
 * Carries the method filter argument of the GetRheoGuideDtoBundle command. It converts between
 * that filter and the UTF-8 JSON bytes exchanged over the link. Deserialize and Serialize both
 * work on the bare MethodFilterModel, so the bytes one produces are what the other reads. Equality
 * is by Filter alone, with a hash cached on first use.
 */
using System;
using System.Linq;
using System.Text;

using Immutable2;

using Newtonsoft.Json;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

using Trios.Bqr.TouchscreenLink.Handlers.GetMethods;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    public sealed class GetRheoGuideDtoBundleArguments : ICommandArguments, IEquatable<GetRheoGuideDtoBundleArguments>
    {
        #region Instance Fields

        /// <summary>
        /// Computed once from Filter on the first GetHashCode call. Filter is set only in the
        /// constructor.
        /// </summary>
        private int? _hashCode;

        #endregion Instance Fields

        #region Instance Properties

        public MethodFilterModel Filter { get; private set; }

        #endregion Instance Properties

        #region Constructors
        public static GetRheoGuideDtoBundleArguments Deserialize(IImmutableList<byte> bytes)
        {
            // The whole buffer is decoded as UTF-8 before JSON parsing. JSON text of null gives a
            // null model, which still yields an arguments object whose Filter is null.
            string messageString = Encoding.UTF8.GetString(bytes.ToArray());
            MethodFilterModel model = JsonConvert.DeserializeObject<MethodFilterModel>(messageString);

            return new GetRheoGuideDtoBundleArguments(model);
        }

        public GetRheoGuideDtoBundleArguments(MethodFilterModel filter)
        {
            Filter = filter;
        }

        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Serializes the bare filter model, matching what Deserialize reads.
        /// </summary>
        public IImmutableList<byte> Serialize() => Immutable2.ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Filter)));

        public bool Equals(GetRheoGuideDtoBundleArguments other)
        {

            if (other == null)
            {
                return false;
            }

            // Cached hashes give a quick reject before the Filter comparison.
            if (!GetHashCode().Equals(other.GetHashCode()))
            {
                return false;
            }

            // Two null filters are equal. A null on only one side fails through the
            // null-conditional.
            return (Filter == null && other.Filter == null) || (Filter?.Equals(other.Filter) ?? false);
        }

        public override bool Equals(object obj) => obj is GetRheoGuideDtoBundleArguments other && Equals(other);

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Filter);
            return _hashCode.Value;
        }

        #endregion Instance Methods

        #region Operators

        public static bool operator ==(GetRheoGuideDtoBundleArguments leftSide, GetRheoGuideDtoBundleArguments rightSide) => leftSide is null ? rightSide is null : leftSide.Equals(rightSide);

        public static bool operator !=(GetRheoGuideDtoBundleArguments leftSide, GetRheoGuideDtoBundleArguments rightSide) => !(leftSide == rightSide);

        #endregion Operators
    }
}
