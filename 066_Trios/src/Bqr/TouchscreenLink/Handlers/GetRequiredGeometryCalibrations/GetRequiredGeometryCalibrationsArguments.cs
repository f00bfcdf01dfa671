/*
 * Carries the method identifier argument of a required-geometry-calibrations request and converts
 * it to and from UTF-8 JSON bytes. Deserialize and Serialize mirror each other over the MethodId
 * property, and equality compares a cached hash before comparing MethodId.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations
{
    using System;
    using Immutable2;
    using System.Linq;
    using Newtonsoft.Json;
    using System.Text;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    public sealed class GetRequiredGeometryCalibrationsArguments : ICommandArguments, IEquatable<GetRequiredGeometryCalibrationsArguments>
    {
        /// <summary>
        /// Cached after the first GetHashCode call; MethodId is a value type set only by the
        /// constructor, so the cache stays valid.
        /// </summary>
        private int? _hashCode;

        #region Interface

        public GetRequiredGeometryCalibrationsArguments(Guid methodId)
        {
            this.MethodId = methodId;
        }

        #endregion

        public Guid MethodId { get; private set; }

        #region Equality

        public bool Equals(GetRequiredGeometryCalibrationsArguments other)
        {
            return other != null
                   && this.GetHashCode().Equals(other.GetHashCode())
                   && this.MethodId.Equals(other.MethodId);
        }

        public override bool Equals(object obj)
        {
            var item = obj as GetRequiredGeometryCalibrationsArguments;
            return item != null && this.Equals(item);
        }

        public override int GetHashCode()
        {
            return this._hashCode ??
                   (int)(this._hashCode = HashCodeHelper.Combine(this.MethodId)); 
        }

        public static bool operator ==(GetRequiredGeometryCalibrationsArguments leftSide, GetRequiredGeometryCalibrationsArguments rightSide)
        {
            if (ReferenceEquals(leftSide, null))
            {
                return ReferenceEquals(rightSide, null);
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetRequiredGeometryCalibrationsArguments leftSide, GetRequiredGeometryCalibrationsArguments rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion

        public static GetRequiredGeometryCalibrationsArguments Deserialize(IImmutableList<byte> bytes)
        {
            // ToArray comes from System.Linq over the byte list, and the bytes are read as UTF-8
            // text.
            var data = Encoding.UTF8.GetString(bytes.ToArray());
            // With no parameterless constructor, Newtonsoft builds the object through the
            // constructor and matches its methodId parameter to the MethodId JSON property by
            // name, ignoring case.
            return JsonConvert.DeserializeObject<GetRequiredGeometryCalibrationsArguments>(data);
        }

        public IImmutableList<byte> Serialize()
        {
            // Produces a JSON object with a single MethodId property holding the Guid as a string,
            // which Deserialize reads back.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }
    }
}
