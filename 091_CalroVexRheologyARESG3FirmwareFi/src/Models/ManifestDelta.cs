/*
 * Bundles a client manifest, a server manifest and a dictionary of ComponentDelta values keyed by
 * component, all set once in the constructor. Equality defers to Manifest.Equals and to the
 * dictionary's own Equals for the members. The combined hash is computed on first use and cached.
 */
using System;
using Immutable2;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class holds a client manifest, a server manifest and the per-component differences between them.
    public sealed class ManifestDelta : IEquatable<ManifestDelta>
    {
        public ManifestDelta(Manifest clientManifest, Manifest serverManifest,
                             IImmutableDictionary<FirmwareComponents, ComponentDelta> componentDeltas)
        {
            ClientManifest = clientManifest;
            ServerManifest = serverManifest;
            ComponentDeltas = componentDeltas;
        }

        public Manifest ClientManifest { get; private set; }

        public Manifest ServerManifest { get; private set; }

        public IImmutableDictionary<FirmwareComponents, ComponentDelta> ComponentDeltas { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(ManifestDelta other)
        {
            // Each member pair counts as equal when both are null or when the left Equals the
            // right; the deltas are compared through whatever Equals the immutable dictionary type
            // defines, not entry by entry here.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   (ClientManifest == null && other.ClientManifest == null || ClientManifest?.Equals(other.ClientManifest) == true) &&
                   (ServerManifest == null && other.ServerManifest == null || ServerManifest?.Equals(other.ServerManifest) == true) &&
                   (ComponentDeltas == null && other.ComponentDeltas == null || ComponentDeltas?.Equals(other.ComponentDeltas) == true);
        }

        #endregion

        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is ManifestDelta ? Equals((ManifestDelta) obj) : false;

        /// <summary>
        /// The first call stores the combined value in _hashCode, which holds only because the
        /// three members are never reassigned after the constructor.
        /// </summary>
        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(ClientManifest, ServerManifest, ComponentDeltas);
            return (int) _hashCode;
        }

        /// <summary>
        /// Two null deltas are equal; is null keeps this operator from calling itself.
        /// </summary>
        public static bool operator ==(ManifestDelta leftSide, ManifestDelta rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(ManifestDelta leftSide, ManifestDelta rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
