/*
 * Describes a gap temperature compensation calibration that keeps results, exposing its sub-state,
 * zero gap handler and geometry, plus settable timing controls around zero gapping.
 */
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IGapTemperatureCompensation : ICalibrationWithResults
    {
        GapTemperatureCompensationSubState SubState { get; }
        IZeroGapHandler ZeroGapHandler { get; }
        bool ResetTimeStartedAfterZeroGap { get; set; }
        int NominalTimeForZeroGap { get; set; }
        RheologyGeometry Geometry { get; }
    }
}
