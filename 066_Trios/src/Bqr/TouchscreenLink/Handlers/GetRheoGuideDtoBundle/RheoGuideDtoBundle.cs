/*
 * Bundles the method bundles and project names that make up a whole guide, held as two immutable
 * lists. A null for either list becomes an empty list, so neither property is ever null and
 * equality and hashing can call into both directly.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    public sealed class RheoGuideDtoBundle : IEquatable<RheoGuideDtoBundle>
    {
        private int? _hashCode;

        public RheoGuideDtoBundle(IImmutableList<MethodDtoBundle> methodDtoBundles, IImmutableList<string> projects)
        {
            MethodDtoBundles = methodDtoBundles ?? ImmutableList<MethodDtoBundle>.Empty;
            Projects = projects ?? ImmutableList<string>.Empty;
        }

        public IImmutableList<MethodDtoBundle> MethodDtoBundles { get; private set; }

        public IImmutableList<string>          Projects { get; private set; }

        #region IEquatable
        public bool Equals(RheoGuideDtoBundle other)
        {
            // Hashes are compared first, and then each list is compared through its own Equals
            // rather than element by element here.
            return other is object && GetHashCode().Equals(other.GetHashCode())
                && this.MethodDtoBundles.Equals(other.MethodDtoBundles)
                && this.Projects.Equals(other.Projects);
        }

        public override bool Equals(object obj)
        {
            return obj is RheoGuideDtoBundle objAsRheoGuideDtoBundle
                   && Equals(objAsRheoGuideDtoBundle);
        }

        public override int GetHashCode()
        {
            // Built once from both lists and cached for later calls.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(MethodDtoBundles, Projects)).Value;
        }

        public static bool operator ==(RheoGuideDtoBundle leftSide, RheoGuideDtoBundle rightSide)
        {
            // A null left side equals only a null right side, and otherwise the typed Equals
            // handles the right side, including null.
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(RheoGuideDtoBundle leftSide, RheoGuideDtoBundle rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
