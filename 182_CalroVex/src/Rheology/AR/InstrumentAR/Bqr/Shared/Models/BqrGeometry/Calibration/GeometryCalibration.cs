/*
 * An immutable calibration entry of type, status and footer text, with value equality that rejects
 * on a cached hash mismatch before comparing fields; == and != follow Equals and count two nulls
 * as equal.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration
{
    /// <summary>
    /// Unlike CalibrationSchedule this class is not sealed, and Equals(object) accepts any instance
    /// that is a GeometryCalibration.
    /// </summary>
    public class GeometryCalibration : IEquatable<GeometryCalibration>
    {
        public GeometryCalibration(CalibrationType type, CalibrationStatus status, string footer)
        {
            Type = type;
            Status = status;
            Footer = footer;
        }

        /// <summary>
        /// Type of Calibration
        /// </summary>
        public CalibrationType Type { get; private set; }

        /// <summary>
        /// Status of Calibration
        /// </summary>
        public CalibrationStatus Status { get; private set; }

        /// <summary>
        /// Footer of Calibration
        /// </summary>
        public string Footer { get; private set; }

        /// <summary>
        /// Compares HashCodes to determine equality between objects.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(GeometryCalibration other)
        {
            // A null Footer matches only a null Footer; otherwise string.Equals is ordinal and
            // case-sensitive, so footers 'A' and 'a' differ.
            return (object)other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                Type.Equals(other.Type) &&
                Status.Equals(other.Status) &&
                (Footer == null && other.Footer == null || Footer?.Equals(other.Footer) == true);
        }

        public override bool Equals(object obj)
        {
            return obj is GeometryCalibration comparisonObject && Equals(comparisonObject);
        }

        /// <summary>
        /// Lazily cached hash; it cannot go stale because Type, Status and Footer are set only in
        /// the constructor.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Type, Status, Footer);
            return _hashCode.Value;
        }

        public static bool operator ==(GeometryCalibration leftSide, GeometryCalibration rightSide)
        {
            // Casting to object keeps the null tests from calling this operator recursively.
            return (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GeometryCalibration leftSide, GeometryCalibration rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
