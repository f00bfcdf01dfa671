using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartMethod
{
    /// <summary>
    /// The reply payload for a method started from the touchscreen.
    /// </summary>
    public sealed class StartMethodActionModel : IRequestActionModel, IEquatable<StartMethodActionModel>
    {
        #region Properties

        /// <summary>
        /// Has a private setter and is only assigned in the constructor, which keeps the cached
        /// hash valid.
        /// </summary>
        public StartMethodDTO Data { get; private set; }

        #endregion

        #region Construction

        public StartMethodActionModel(StartMethodDTO data)
        {
            Data = data;
        }

        #endregion

        #region IEquatable<StartMethodActionModel> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(StartMethodActionModel other)
        {
            // Dereferences Data directly, so this relies on Data being non-null whenever equality
            // is used.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && Data.Equals(other.Data);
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
            return (obj is StartMethodActionModel) && Equals((StartMethodActionModel)obj);
        }

        /// <summary>
        /// The hash is cached on first use.
        /// </summary>
        private int? _hashCode;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        /// <summary>
        /// Only Data is written, so the touchscreen receives the DTO's fields without a wrapper
        /// object.
        /// </summary>
        public IImmutableList<byte> Serialize() => ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));

        public static bool operator ==(StartMethodActionModel leftSide, StartMethodActionModel rightSide)
        {
            // Two null references are equal; Equals is never called on null.
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartMethodActionModel leftSide, StartMethodActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
