namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Interface to get details from an instrument a/r geometry.
    /// Calibration for Geometries is different based on the type of Instrument
    /// involved (DHR, Sentinel, DMA)
    /// </summary>
    public interface IArGeometryCalibration
    {
        /// <summary>
        /// Per the summary, the answers differ by instrument type, so query these values rather
        /// than assume another instrument's set.
        /// </summary>
        bool AllowInvalidateZeroPoint { get; }
        /// <summary>
        /// Unlike the other Allow members, this returns a ZeroGapStyle rather than a bool.
        /// </summary>
        ZeroGapStyle AllowZeroGap { get; }
        bool AllowCalibrateInertia { get; }
        bool AllowCalibrateBearingFriction { get; }
        bool AllowCalibrateGapTemperatureCompensation { get; }
        bool AllowCalibrateCompliance { get; }
        bool AllowRotationalMapping { get; }
        /// <summary>
        /// This is separate from AllowRotationalMapping: one permits the mapping and the other
        /// governs showing it with the geometry.
        /// </summary>
        bool ShowRotationalMappingInGeometry { get; }
        bool AllowControlNormalForce { get; }
        bool AllowCalibrateFrictionAdjustment { get; }
        bool AllowCalibrateLinearCompliance { get; }
    }
}
