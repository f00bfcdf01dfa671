using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.ResumeCalibration
{
    /// <summary>
    /// DTO for resuming the current calibration
    /// </summary>
    public sealed class ResumeCalibrationDTO : IEquatable<ResumeCalibrationDTO>
    {
        /// <summary>
        /// The hash is computed once and cached; this is consistent only because
        /// IsCalibrationStarted has a private setter and is set in the constructor alone. Any new
        /// setter call after construction would leave a stale cached hash and break Equals.
        /// </summary>
        private int? _hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResumeCalibrationDTO"/>.
        /// </summary>
        /// <param name="isCalibratedStarted">isCalibratedStarted</param>
        public ResumeCalibrationDTO(bool isCalibratedStarted)
        {
            // The parameter name differs from the property name; JSON binding by constructor
            // parameter name would not match the property "IsCalibrationStarted".
            IsCalibrationStarted = isCalibratedStarted;
        }

        /// <summary>
        /// IsCalibratedStarted
        /// </summary>
        public bool IsCalibrationStarted { get; private set; }

        /// <inheritdoc />
        public bool Equals(ResumeCalibrationDTO other) =>
            other != null
            && GetHashCode().Equals(other.GetHashCode())
            && IsCalibrationStarted.Equals(other.IsCalibrationStarted);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is ResumeCalibrationDTO dto
            && Equals(dto);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
                IsCalibrationStarted
            );

        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(ResumeCalibrationDTO leftSide, ResumeCalibrationDTO rightSide) => ReferenceEquals(leftSide, null)
            ? ReferenceEquals(rightSide, null)
            : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(ResumeCalibrationDTO leftSide, ResumeCalibrationDTO rightSide) => !(leftSide == rightSide);
    }
}
