using System;
using System.Linq;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Model to represent possible arguments passed in when requesting methods from Touchscreen Link.
    /// </summary>
    /// <seealso cref="CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces.ICommandArguments" />
    public sealed class GetMethodsArguments : ICommandArguments, IEquatable<GetMethodsArguments>
    {
        /// <summary>
        /// The bytes are read as UTF-8 JSON that holds the filter's fields directly, for example
        /// {"SampleId":"S1"}, and not a wrapping {"Filter":...} object. A JSON literal null gives
        /// an arguments object whose Filter is null.
        /// </summary>
        public static GetMethodsArguments Deserialize(IImmutableList<byte> bytes)
        {
            // ToArray copies the immutable list, because Encoding.GetString needs an array.
            string jsonString = System.Text.Encoding.UTF8.GetString(bytes.ToArray());

            return new GetMethodsArguments(
                JsonConvert.DeserializeObject<MethodFilterModel>(jsonString)
                );
        }

        #region Properties

        /// <summary>
        /// May be null when the payload carried no filter. Equality and hashing both allow this.
        /// </summary>
        public MethodFilterModel Filter { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// The filter is stored as given, and null is accepted.
        /// </summary>
        public GetMethodsArguments(MethodFilterModel filter)
        {
            Filter = filter;
        }

        #endregion

        #region Methods

        #region ICommandArguments Members

        /// <summary>
        /// This writes the filter itself, so the output has the same shape that Deserialize reads,
        /// and a null filter is written as the JSON literal null.
        /// </summary>
        public IImmutableList<byte> Serialize()
        {
            string jsonString = JsonConvert.SerializeObject(Filter);

            return Immutable2.ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(jsonString));
        }

        #endregion

        #endregion

        #region IEquatable<GetMethodsArguments> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GetMethodsArguments other)
        {
            // The hash is compared first, then the filter by value; two null filters are equal.
            return other != null && GetHashCode().Equals(other.GetHashCode()) &&
                   (Filter == null && other.Filter == null || Filter != null && Filter.Equals(other.Filter));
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
            return(obj is GetMethodsArguments) && Equals((GetMethodsArguments)obj);
        }

        /// <summary>
        /// The hash is cached. Filter is only set in the constructor, so the value cannot go stale.
        /// </summary>
        private int? _hashCode = null;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            // Combines the filter's own hash, which is itself cached, so this call stays cheap.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Filter)).Value;
        }

        public static bool operator ==(GetMethodsArguments leftSide, GetMethodsArguments rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetMethodsArguments leftSide, GetMethodsArguments rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
