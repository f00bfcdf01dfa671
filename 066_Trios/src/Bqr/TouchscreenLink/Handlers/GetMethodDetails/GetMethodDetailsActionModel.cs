/*
 * Wraps a method-details DTO as a request action model whose payload is that DTO written as JSON
 * and encoded in UTF-8. Equality and hashing rest on the DTO alone. The hash is computed once and
 * cached, so two models are compared by hash first and then by the DTO's own Equals.
 */
using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails
{
    public sealed class GetMethodDetailsActionModel : IRequestActionModel, IEquatable<GetMethodDetailsActionModel>
    {
        /// <summary>
        /// Null until GetHashCode first runs, then holds the combined hash so later calls and
        /// equality checks reuse it.
        /// </summary>
        private int? _hashCode;

        public GetMethodDetailsActionModel(MethodDetailsDTO data)
        {
            // Rejecting null here means Data is set for the whole life of the object.
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public MethodDetailsDTO Data { get; }

        #region IEquatable
        public bool Equals(GetMethodDetailsActionModel other)
        {
            // Differing cached hashes end the check early, and only when the hashes match is the
            // DTO itself compared.
            return other is object && GetHashCode().Equals(other.GetHashCode())
                && ((Data != null && other.Data != null && Data.Equals(other.Data))
                    || (Data == null && other.Data == null));
        }

        public override bool Equals(object obj)
        {
            return obj is GetMethodDetailsActionModel objAsDefaultModel
                && Equals(objAsDefaultModel);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        public static bool operator ==(GetMethodDetailsActionModel leftSide, GetMethodDetailsActionModel rightSide)
        {
           return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodDetailsActionModel leftSide, GetMethodDetailsActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion

        #region IRequestActionModel
        public IImmutableList<byte> Serialize() => ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
        #endregion
    }
}
