using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Represents get methods action model
    /// </summary>
    /// <seealso cref="CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces.IRequestActionModel" />
    public sealed class GetMethodsActionModel : IRequestActionModel, IEquatable<GetMethodsActionModel>
    {
        #region Properties

        /// <summary>
        /// Never null: the constructor rejects null. An empty list means no methods were found.
        /// </summary>
        public IImmutableList<MethodDTO> Data { get; }

        #endregion

        #region Construction

        public GetMethodsActionModel(IImmutableList<MethodDTO> data)
        {
            // Rejecting null here lets Serialize always write a JSON array, "[]" when empty,
            // instead of null.
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        #endregion

        #region IEquatable<GetMethodsActionModel> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GetMethodsActionModel other)
        {
            // Data is compared with the list's own Equals, so two lists only match as far as that
            // implementation defines it.
            return other != null && GetHashCode().Equals(other.GetHashCode()) &&
                   (Data == null && other.Data == null || Data != null && Data.Equals(other.Data));
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return (obj is GetMethodsActionModel) && Equals((GetMethodsActionModel)obj);
        }

        /// <summary>
        /// The hash is cached on first use. Data is get-only, so it cannot change afterwards.
        /// </summary>
        private int? _hashCode;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        public static bool operator ==(GetMethodsActionModel leftSide, GetMethodsActionModel rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodsActionModel leftSide, GetMethodsActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion

        /// <summary>
        /// Only the list is written, for example [{"MethodId":"...","MethodName":"Water"}], so the
        /// touchscreen receives a bare array with no wrapper object.
        /// </summary>
        public IImmutableList<byte> Serialize() => ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
    }
}
