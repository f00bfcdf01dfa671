using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Model to represent all possible filters associated to the request action GetMethods model
    /// </summary>
    public sealed class MethodFilterModel : IEquatable<MethodFilterModel>
    {
        #region Properties
        /// <summary>
        /// The private setter still lets Json.NET fill this property when it deserializes through
        /// the constructor parameter of the same name.
        /// </summary>
        public string SampleId { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// A null sampleId is allowed, and equality treats two null ids as equal. The handler
        /// passes string.Empty when it asks for every method.
        /// </summary>
        public MethodFilterModel(string sampleId)
        {
            SampleId = sampleId;
        }

        #endregion
        #region IEquatable<MethodFilterModel> Members

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(MethodFilterModel other)
        {
            // The hash check comes first. Ids are compared by ordinal string equality, so "a" and
            // "A" are different filters.
            return other != null && GetHashCode().Equals(other.GetHashCode()) &&
                   (SampleId == null && other.SampleId == null || SampleId != null && SampleId.Equals(other.SampleId));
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
            return(obj is MethodFilterModel) && Equals((MethodFilterModel)obj);
        }

        /// <summary>
        /// The hash is cached. SampleId is fixed after construction, so the cached value stays
        /// valid.
        /// </summary>
        private int? _hashCode = null;

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(SampleId)).Value;
        }

        public static bool operator ==(MethodFilterModel leftSide, MethodFilterModel rightSide)
        {
            // Null-safe equality: two null filters are equal, and a null filter never equals a
            // non-null one.
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(MethodFilterModel leftSide, MethodFilterModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
