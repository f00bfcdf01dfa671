/*
 * Carries one progress report for a firmware component: which component, its
 * ComponentProgressStatus, and a current and maximum count. Members are set once by a constructor
 * and compared by value. The hash code is computed on first use and kept.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class reports the progress of a single firmware component during an update.
    public sealed class ComponentProgress : IEquatable<ComponentProgress>
    {
        /// <summary>
        /// Status-only reports go through the four-argument constructor with both counts zero, so
        /// they compare equal to an explicit report of 0 of 0 for the same component and status.
        /// </summary>
        public ComponentProgress(FirmwareComponents firmwareComponentId,
                                 ComponentProgressStatus status) : this(firmwareComponentId, status, 0, 0)
        {
        }

        public ComponentProgress(FirmwareComponents firmwareComponentId, ComponentProgressStatus status,
                                 uint currentProgress, uint maxProgress)
        {
            FirmwareComponentId = firmwareComponentId;
            Status = status;
            CurrentProgress = currentProgress;
            MaxProgress = maxProgress;
        }

        public FirmwareComponents FirmwareComponentId { get; private set; }

        public ComponentProgressStatus Status { get; private set; }

        /// <summary>
        /// Both counts are unsigned, so neither can be negative, and nothing in this class keeps
        /// CurrentProgress at or below MaxProgress.
        /// </summary>
        public uint CurrentProgress { get; private set; }

        public uint MaxProgress { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(ComponentProgress other)
        {
            // Hash codes are compared first as a cheap reject; all four members are still checked
            // because different reports can share a hash.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   FirmwareComponentId.Equals(other.FirmwareComponentId) &&
                   Status.Equals(other.Status) &&
                   CurrentProgress.Equals(other.CurrentProgress) &&
                   MaxProgress.Equals(other.MaxProgress);
        }

        #endregion

        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is ComponentProgress ? Equals((ComponentProgress) obj) : false;

        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(FirmwareComponentId, Status, CurrentProgress, MaxProgress);
            return (int) _hashCode;
        }

        public static bool operator ==(ComponentProgress leftSide, ComponentProgress rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(ComponentProgress leftSide, ComponentProgress rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
