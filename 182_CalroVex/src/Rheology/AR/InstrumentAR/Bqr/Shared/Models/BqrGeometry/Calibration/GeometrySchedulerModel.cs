/*
 * Holds four calibration schedules and a two-level record of zero-gap calibration times, keyed by
 * string then string, as one immutable model. Equality first rejects on a cached hash mismatch,
 * then compares each part with null matching only null, and the operators build on Equals.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration
{
    /// <summary>
    /// The typed Equals is public but IEquatable&lt;GeometrySchedulerModel&gt; is not declared, so
    /// generic comparers reach it through the Equals(object) override.
    /// </summary>
    public sealed class GeometrySchedulerModel
    {
        public GeometrySchedulerModel(CalibrationSchedule inertia,
                                      CalibrationSchedule friction,
                                      CalibrationSchedule rotationalMapping,
                                      CalibrationSchedule zeroGap,
                                      IImmutableDictionary<string, IImmutableDictionary<string, DateTime>> zeroGapLastCalibrationRecord)
        {
            Inertia = inertia;
            Friction = friction;
            RotationalMapping = rotationalMapping;
            ZeroGap = zeroGap;
            ZeroGapLastCalibrationRecord = zeroGapLastCalibrationRecord;
        }

        /// <summary>
        /// Get-only properties set once in the constructor, which keeps the cached hash valid.
        /// </summary>
        public CalibrationSchedule Inertia { get; }
        public CalibrationSchedule Friction { get; }
        public CalibrationSchedule RotationalMapping { get; }
        public CalibrationSchedule ZeroGap { get; }
        public IImmutableDictionary<string, IImmutableDictionary<string, DateTime>> ZeroGapLastCalibrationRecord { get; }

        /// <summary>
        /// Compares HashCodes to determine equality between objects.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(GeometrySchedulerModel other)
        {
            // Schedules compare by value through CalibrationSchedule.Equals; the nested dictionary
            // compares through the dictionary type's own Equals.
            return (object)other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                (Inertia == null && other.Inertia == null || Inertia?.Equals(other.Inertia) == true) &&
                (Friction == null && other.Friction == null || Friction?.Equals(other.Friction) == true) &&
                (RotationalMapping == null && other.RotationalMapping == null || RotationalMapping?.Equals(other.RotationalMapping) == true) &&
                (ZeroGap == null && other.ZeroGap == null || ZeroGap?.Equals(other.ZeroGap) == true) &&
                (ZeroGapLastCalibrationRecord == null && other.ZeroGapLastCalibrationRecord == null || ZeroGapLastCalibrationRecord?.Equals(other.ZeroGapLastCalibrationRecord) == true);
        }

        public override bool Equals(object obj)
        {
            return obj is GeometrySchedulerModel comparisonObject && Equals(comparisonObject);
        }

        private int? _hashCode;

        /// <summary>
        /// Combines all five parts once and caches the result; a null part is passed to
        /// HashCodeHelper as it is.
        /// </summary>
        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Inertia, Friction, RotationalMapping, ZeroGap, ZeroGapLastCalibrationRecord);
            return _hashCode.Value;
        }

        public static bool operator ==(GeometrySchedulerModel leftSide, GeometrySchedulerModel rightSide)
        {
            // Object casts test references, so this operator does not recurse into itself.
            return (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GeometrySchedulerModel leftSide, GeometrySchedulerModel rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
