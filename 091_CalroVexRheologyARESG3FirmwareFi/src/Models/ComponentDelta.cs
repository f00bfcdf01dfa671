/*
 * Records how one firmware component compares between a client and a server manifest: the
 * component, both versions, the resulting UpdateStatus and the force reload flag. Only the
 * constructor assigns the properties, which lets the hash code be computed once and reused.
 * Equality is by value across all five members.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class describes how a single firmware component differs between a client and a server manifest.
    public sealed class ComponentDelta : IEquatable<ComponentDelta>
    {
        public ComponentDelta(FirmwareComponents firmwareComponent, Version clientVersion, Version serverVersion,
                              UpdateStatus updateStatus, bool forceReload)
        {
            FirmwareComponent = firmwareComponent;
            ClientVersion = clientVersion;
            ServerVersion = serverVersion;
            UpdateStatus = updateStatus;
            ForceReload = forceReload;
        }

        public FirmwareComponents FirmwareComponent { get; private set; }

        public Version ClientVersion { get; private set; }

        public Version ServerVersion { get; private set; }

        public UpdateStatus UpdateStatus { get; private set; }

        public bool ForceReload { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(ComponentDelta other)
        {
            // The cached hash codes act as a quick reject before the member checks; equal hashes
            // can still collide, so every member is then compared. Two null versions count as
            // equal, while a null against a non-null version gives null from ?. and so fails the
            // == true test.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   FirmwareComponent.Equals(other.FirmwareComponent) &&
                   (ClientVersion == null && other.ClientVersion == null || ClientVersion?.Equals(other.ClientVersion) == true) &&
                   (ServerVersion == null && other.ServerVersion == null || ServerVersion?.Equals(other.ServerVersion) == true) &&
                   UpdateStatus.Equals(other.UpdateStatus) &&
                   ForceReload.Equals(other.ForceReload);
        }

        #endregion

        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is ComponentDelta ? Equals((ComponentDelta) obj) : false;

        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(FirmwareComponent, ClientVersion, ServerVersion, UpdateStatus, ForceReload);
            // The line above has just filled _hashCode, so the cast never meets null.
            return (int) _hashCode;
        }

        /// <summary>
        /// A null left side makes ?. give null, so the result falls to rightSide is null: two nulls
        /// are equal, a null and an instance are not, and is null avoids re-entering this operator.
        /// </summary>
        public static bool operator ==(ComponentDelta leftSide, ComponentDelta rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(ComponentDelta leftSide, ComponentDelta rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
