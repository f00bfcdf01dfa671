/*
 * An immutable pair of a Schedule and a flag with value equality: Equals rejects on a cached-hash
 * mismatch before comparing fields, and the operators route through Equals.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration
{
    public sealed class CalibrationSchedule : IEquatable<CalibrationSchedule>
    {
        public CalibrationSchedule(Schedule schedule, bool whenGeometryIsChanged)
        {
            Schedule = schedule;
            WhenGeometryIsChanged = whenGeometryIsChanged;
        }

        public Schedule Schedule { get; private set; }
        public bool WhenGeometryIsChanged { get; private set; }

        /// <summary>
        /// Compares HashCodes to determine equality between objects.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(CalibrationSchedule other)
        {
            // Unequal hashes prove inequality at once; equal hashes still need the field checks,
            // since different values can share a hash.
            return (object)other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                Schedule.Equals(other.Schedule) &&
                WhenGeometryIsChanged.Equals(other.WhenGeometryIsChanged);
        }

        public override bool Equals(object obj)
        {
            return obj is CalibrationSchedule comparisonObject && Equals(comparisonObject);
        }

        /// <summary>
        /// Computed on the first GetHashCode and reused; it stays valid because both properties are
        /// set only in the constructor.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Schedule, WhenGeometryIsChanged);
            return _hashCode.Value;
        }

        public static bool operator ==(CalibrationSchedule leftSide, CalibrationSchedule rightSide)
        {
            // The object casts compare references, so this operator is not re-entered; two nulls
            // are equal, a null and a non-null are not.
            return (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(CalibrationSchedule leftSide, CalibrationSchedule rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
