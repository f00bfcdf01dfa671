using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails
{
    /// <summary>
    /// Represents the details of an analysis method, including its description, geometric validation criteria, procedure steps and geometry image.
    /// </summary>
    public class MethodDetailsDTO : IEquatable<MethodDetailsDTO>
    {
        /// <summary>
        /// Caches the hash after the first call. This is only sound because every property has a
        /// private setter and is assigned only in the constructor.
        /// </summary>
        private int? _hashCode;

        public MethodDetailsDTO(string description, IImmutableDictionary<GeometryValidationItem, string> geometry, IImmutableList<string> procedure, string geometryImageId)
        {
            Description = description;
            Geometry = geometry;
            Procedure = procedure;
            GeometryImageId = geometryImageId;
        }

        /// <summary>
        /// Gets the description of the method.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the collection of geometric validation items used for method validation.
        /// </summary>
        public IImmutableDictionary<GeometryValidationItem, string> Geometry { get; private set; }

        /// <summary>
        /// Gets the procedure associated with the method.
        /// </summary>
        /// <remarks>The procedure is represented as an immutable list of strings, where each string
        /// describes a step or component of the method's procedure.</remarks>
        public IImmutableList<string> Procedure { get; private set; }
        public string GeometryImageId { get; private set; }

        /// <summary>
        /// Comparing the cached hashes first rejects most unequal instances cheaply. Geometry and
        /// Procedure use the collections' own Equals, and GeometryImageId may be null on either
        /// side.
        /// </summary>
        public bool Equals(MethodDetailsDTO other)
        {
            return other != null && GetHashCode().Equals(other.GetHashCode()) &&
                (Description == null && other.Description == null || Description?.Equals(other.Description) == true) &&
                (Geometry == null && other.Geometry == null || Geometry?.Equals(other.Geometry) == true) &&
                (Procedure == null && other.Procedure == null || Procedure?.Equals(other.Procedure) == true) &&
                string.Equals(GeometryImageId, other.GeometryImageId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MethodDetailsDTO);
        }

        public override int GetHashCode()
        {
            // Combines the four properties once and stores the result, so later calls return the
            // same value without recomputing.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(
                    Description,
                    Geometry,
                    Procedure,
                    GeometryImageId)).Value;
        }

        public static bool operator ==(MethodDetailsDTO leftSide, MethodDetailsDTO rightSide)
        {
            // A null left side equals only a null right side, which keeps == from calling Equals
            // on null.
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(MethodDetailsDTO leftSide, MethodDetailsDTO rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
